// Stand-in for the GLink community SDK: records each call; opens nothing.
using System.Collections.Generic;
using UnityEngine;

public class GLink
{
	public static readonly List<string> Calls = new List<string>();
	static GLink instance;

	static GLink()
	{
		Engine.OnReset += () => { Calls.Clear(); instance = null; };
	}

	public static GLink sharedInstance()
	{
		if (instance == null)
			instance = new GLink();
		return instance;
	}

	public void executeHome()
	{
		Calls.Add("executeHome");
	}
}
