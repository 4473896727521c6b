// Stand-in for the native web view plug-ins (a renderer): WebViewObject loads nothing, it prints
// what it was asked and keeps it; UniWebView and UniWebViewEdgeInsets are the types alone.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public string margins { get; private set; }
	public bool visibility { get; private set; }

	public void Init(Action<string> cb, bool transparent)
	{
		Console.WriteLine("webview: init");
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		margins = $"{left},{top},{right},{bottom}";
		Console.WriteLine("webview: margins " + margins);
	}

	public void LoadURLWithData(string url)
	{
		this.url = url;
		Console.WriteLine("webview: load " + url);
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
		Console.WriteLine("webview: visible " + v);
	}
}

public class UniWebView : MonoBehaviour { }

public struct UniWebViewEdgeInsets { }
