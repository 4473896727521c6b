/*
 * Plays stages 7, 3 and 1 and checks one part of each in its scene: the keyboard answer, the
 * timing of the beast eye, and when the package panel may show. The refusal test changes static
 * state, the ad flag and the installed-package set, and puts both back in finally so that later
 * tests start from the defaults.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The keyboard answer, the blinking eye and the recommended-package panel in their scenes.</summary>
public class PartsTests
{
	[Fact]
	public void KeyboardCallsClearOnlyForTheAnswer()
	{
		var stage = new Stage(7);
		var keyboard = stage.Part<Gimmic_Keyboard>();
		keyboard.init_text = "init";
		stage.Play("wait 2\nTextInput wrong\nTextCheck");
		Assert.Equal("up=- | text=[ステージ07セリフ 25] | items=-", stage.Status);
		Assert.Equal("init", keyboard.input_label.text);
		stage.Play("BackBtnAction");
		keyboard.TextInput("");
		keyboard.TextCheck();
		Assert.Equal("up=- | text=[ステージ07セリフ 25] | items=-", stage.Status);
		keyboard.TextInput("locker \n　");
		keyboard.TextInput(null);
		keyboard.TextCheck();
		Assert.Equal("up=- | text=[ステージ07セリフ 27] | items=-", stage.Status);
	}

	[Fact]
	public void BeastEyeBlinksForAFifthOfASecond()
	{
		var eye = new Stage(3).Part<BeastSt03Eye>().beasteye;
		int shown = 0, longest = 0, run = 0;
		// 600 frames is ten seconds at 1/60 s a frame.
		for (int frame = 0; frame < 600; frame++)
		{
			World.Frame();
			run = eye.activeSelf ? run + 1 : 0;
			if (run == 1) shown++;
			longest = System.Math.Max(longest, run);
		}
		Assert.True(shown > 1);
		// A fifth of a second is 12 frames; the range allows one frame either way.
		Assert.InRange(longest, 11, 13);
	}

	static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void PackageShowsOnlyAfterItIsAllowed()
	{
		var stage = new Stage(1);
		var pack = stage.Part<OsusumePack>();
		var frame = (GameObject)Field(pack, "frame");
		var webview = (WebViewObject)Field(pack, "webviewobj");
		((UIBasicSprite)Field(pack, "sprite")).GetComponent<Collider2D>().bounds = new Bounds { min = new Vector3(100, 200, 0), max = new Vector3(900, 1700, 0) };
		stage.Play("wait 2\nDisplay");
		Assert.False(frame.activeSelf);
		Assert.Contains("=> True", stage.Play("EnableDisplay"));
		// These margins follow from the bounds and the stub's 1080 by 1920 screen: left 100, top
		// 1920−1700=220, right 1080−900=180, bottom 200.
		Assert.Equal("100,220,180,200", webview.margins);
		Assert.Equal("http://localhost/osusume/osusumepack.php?fid=10214&os=android&version=103&unique_id=", webview.url);
		stage.Play("Display");
		Assert.True(frame.activeSelf && webview.visibility);
		stage.Play("Close");
		Assert.False(frame.activeSelf || webview.visibility);
		stage.Play("LoadUniWebView");
		Assert.True(frame.activeSelf && webview.visibility);
	}

	[Fact]
	public void PackageIsRefusedWithoutAdsWhenInstalledOrOnAFailedRoll()
	{
		try
		{
			AdUtility.IsAd = false;
			Refused(null);
			AdUtility.IsAd = true;
			InstallCheckPlugin.installed.Add("com.example.app");
			Refused(null);
			InstallCheckPlugin.installed.Clear();
			// The third case sets the private rate field to 1 instead of the scene's 10.
			Refused(pack => pack.GetType().GetField("rate", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pack, 1));
		}
		finally
		{
			AdUtility.IsAd = true;
			InstallCheckPlugin.installed.Clear();
		}
	}

	static void Refused(System.Action<OsusumePack> set)
	{
		var stage = new Stage(1);
		var pack = stage.Part<OsusumePack>();
		set?.Invoke(pack);
		Assert.Contains("=> False", stage.Play("EnableDisplay\nDisplay"));
		Assert.False(((UIBasicSprite)Field(pack, "sprite")).GetComponent<Collider2D>().enabled);
		Assert.False(((GameObject)Field(pack, "frame")).activeSelf);
	}
}
