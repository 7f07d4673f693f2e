// Stand-in for the Android Native plug-in's share intent: records each share request.
using System.Collections.Generic;
using UnityEngine;

public class ShareRequest
{
	public string caption;
	public string message;
	public Texture2D texture;
	public string packageNamePattern;
}

public static class AndroidSocialGate
{
	public static readonly List<ShareRequest> Shares = new List<ShareRequest>();

	static AndroidSocialGate()
	{
		Engine.OnReset += () => Shares.Clear();
	}

	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		// No share sheet opens; the request is only kept in Shares.
		Shares.Add(new ShareRequest { caption = caption, message = message, texture = texture, packageNamePattern = packageNamePattern });
	}
}
