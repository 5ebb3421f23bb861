/*
 * Opens a URL: web player builds call window.open through page JavaScript, and other platforms use
 * Application.OpenURL.
 */
using System;
using Application = UnityEngine.Application;
using RuntimePlatform = UnityEngine.RuntimePlatform;


public static class OpenURL
{
	public static void open(string url)
	{
		RuntimePlatform runtimePlatform = Application.platform;
		if (runtimePlatform == RuntimePlatform.WindowsWebPlayer || runtimePlatform == RuntimePlatform.OSXWebPlayer)
		{
			// Backslashes are escaped before quotes so the URL stays inside the single-quoted
			// script string; null becomes empty.
			string escapedUrl = url == null ? string.Empty : url.Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("window.open('" + escapedUrl + "')");
		}
		else
		{
			Application.OpenURL(url);
		}
	}
}
