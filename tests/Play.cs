using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on cleared PlayerPrefs and drives it with a player's commands.</summary>
public static class Play
{
	public static Host Start(params string[] args)
	{
		// the last test's scene saves in OnDisable as it closes, so it closes first
		Engine.Unload();
		PlayerPrefs.DeleteAll();
		return new Host(args);
	}

	/// <summary>From the loader to the main menu of the game scene.</summary>
	public static Host Menu(params string[] args)
	{
		Host host = Start(args);
		host.Do("send Loader BtnContinue", "wait 0.5");
		return host;
	}

	/// <summary>From the main menu through GetReady and a swipe into a run.</summary>
	public static Host Run(params string[] args)
	{
		Host host = Menu(args);
		StartRun(host);
		return host;
	}

	public static void StartRun(Host host)
	{
		host.Do("send GameMenu BtnPlay", "touch 600 360", "move 700 360", "release");
	}

	/// <summary>A run that ends with these clones and points, until the game over panel is ready.</summary>
	public static void EndRun(Host host, int clones, int points = 0)
	{
		StartRun(host);
		for (int i = 0; i < clones; i++) { GameMenu.Instance.CloneHit(); }
		ScoreHandler.Instance.Score = points;
		host.Do("send GameMenu BtnEndGame", "wait 1.6");
	}

	public static void Do(this Host host, params string[] lines)
	{
		foreach (string line in lines) { host.Run(line); }
	}

	/// <summary>What the commands print: the stand-ins' logs among it.</summary>
	public static string Output(this Host host, params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { host.Do(lines); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Runs frames until the condition holds, failing after the given game time.</summary>
	public static void Until(this Host host, Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition(); t += 0.05f) { host.Run("wait 0.05"); }
		Assert.True(condition());
	}

	public static GameMenuState State { get { return GameMenu.Instance.CurrentGameMenuState; } }

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	public static List<Transform> Children(Transform parent)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in parent) { children.Add(child); }
		return children;
	}
}
