using UnityEngine;
using Xunit;

// The engine is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on cleared PlayerPrefs and drives it with a player's commands.</summary>
public static class Play
{
	public static Host Start(params string[] args)
	{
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
		host.Do("send GameMenu BtnPlay", "touch 600 360", "move 700 360", "release");
		return host;
	}

	public static void Do(this Host host, params string[] lines)
	{
		foreach (string line in lines) { host.Run(line); }
	}

	public static GameMenuState State { get { return GameMenu.Instance.CurrentGameMenuState; } }

	public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
}
