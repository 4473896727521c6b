// Stand-in for the phone's installed-app check (a device): it answers from a set of installed
// package names, empty unless a test adds one.
using System.Collections.Generic;
using UnityEngine;

public class InstallCheckPlugin : MonoBehaviour
{
	public static readonly HashSet<string> installed = new HashSet<string>();

	public bool isInstalled(string package) { return installed.Contains(package); }
}
