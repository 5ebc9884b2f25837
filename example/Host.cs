// The example host: does Unity's part for the game. It registers the two levels with the stand-in
// engine, loads level 0, runs frames of 1/60 s on a 1280 x 720 screen, and turns a player's typed
// commands into input, messages and reports of what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Last finger position; `release` reuses it, so the finger lifts where the last `touch` or
	/// `move` left it.
	/// </summary>
	private Vector2 v_finger;
	/// <summary>
	/// Phase of the touch for the next frame; null means no finger is down and frames get an empty
	/// touch list.
	/// </summary>
	private TouchPhase? en_finger;
	/// <summary>
	/// Panel list printed last, so ReportPanels prints only when the set of active panels changes.
	/// </summary>
	private string s_panels = string.Empty;

	/// <summary>The objects that the scenes' buttons send to; `send` reaches no other.</summary>
	private static readonly string[] s_buttonTargets = { "Loader", "GameMenu", "TreasureChest", "UIPanelManager" };

	/// <summary>Options: --control Tap|LeftRight|Automatic, --kill Swipe|Mouse|Button, --reset.</summary>
	public Host(params string[] args)
	{
		ControlType control = ControlType.Tap;
		KillType kill = KillType.Swipe;
		bool reset = false;
		for (int i = 0; i < args.Length; i++)
		{
			// `args[++i]` takes the following word as the value, so a flag given last, or an
			// unknown name, throws here; the constructor does not catch it.
			if (args[i] == "--control") { control = (ControlType)Enum.Parse(typeof(ControlType), args[++i]); }
			else if (args[i] == "--kill") { kill = (KillType)Enum.Parse(typeof(KillType), args[++i]); }
			else if (args[i] == "--reset") { reset = true; }
		}

		Engine.QuitRequested = false;
		// A fixed seed makes the game's random draws repeat on each run with the same commands.
		UnityEngine.Random.seed = 12345;
		Screen.width = 1280;
		Screen.height = 720;
		Input.touches = new Touch[0];
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		Scenes scenes = new Scenes(control, kill, reset);
		// Both levels are registered before LoadLevel(0), so a later switch to level 1 finds its
		// builder.
		Engine.RegisterLevel(0, scenes.BuildLoader);
		Engine.RegisterLevel(1, scenes.BuildGame);
		Engine.LoadLevel(0);
		ReportPanels();
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public bool Run(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # run no frame and print no panel report.
		if (w.Length == 0 || w[0].StartsWith("#")) { return !Engine.QuitRequested; }

		// Any failure inside a command is printed by the catch below, and the host keeps reading
		// commands.
		try
		{
			switch (w[0])
			{
				case "wait":
					// Seconds become whole frames: with a step of 1/60, `wait 0.5` gives 30
					// frames. The loop stops early once the game quits.
					int frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.step);
					for (int i = 0; i < frames && !Engine.QuitRequested; i++) { Frame(); }
					break;
				case "send":
					GameObject target = GameObject.Find(w[1]);
					// The name must be one of s_buttonTargets and also an active object; a fourth
					// word is parsed as the int argument of the message.
					if (Array.IndexOf(s_buttonTargets, w[1]) < 0) { Console.WriteLine("no button sends to " + w[1]); }
					else if (target == null) { Console.WriteLine("no active object " + w[1]); }
					else if (w.Length > 3) { target.SendMessage(w[2], int.Parse(w[3])); }
					else { target.SendMessage(w[2]); }
					break;
				case "touch": Finger(TouchPhase.Began, Point(w)); break;
				case "move": Finger(TouchPhase.Moved, Point(w)); break;
				case "release": Finger(TouchPhase.Ended, v_finger); break;
				// The mouse button is held for one frame and released in the next, so the game
				// sees both press and release.
				case "click":
					Input.mousePosition = Point(w);
					Input.SetKey(KeyCode.Mouse0, true);
					Frame();
					Input.SetKey(KeyCode.Mouse0, false);
					Frame();
					break;
				// The key is released without another frame; the game sees the release on the next
				// frame that runs.
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
					Input.SetKey(key, true);
					Frame();
					Input.SetKey(key, false);
					break;
				case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "call":
					// Only a public static method of a type in the assembly that holds Chartboost;
					// it is invoked with no arguments.
					MethodInfo method = typeof(Chartboost).Assembly.GetType(w[1]).GetMethod(w[2], BindingFlags.Public | BindingFlags.Static);
					method.Invoke(null, null);
					break;
				case "look": Look(); break;
				case "show": Show(w[1]); break;
				case "prefs":
					foreach (KeyValuePair<string, object> kv in PlayerPrefs.All) { Console.WriteLine(kv.Key + " = " + kv.Value); }
					break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps exceptions thrown by the invoked method, so the inner message is
			// printed when there is one.
			Console.WriteLine("cannot run '" + line.Trim() + "': " + (e.InnerException ?? e).Message);
		}

		// Runs after every command, failed ones included.
		ReportPanels();
		return !Engine.QuitRequested;
	}

	/// <summary>The game closes: every object gets OnDisable.</summary>
	public void Close() { Engine.Unload(); }

	private void Frame()
	{
		// Exactly one touch at most: the pending phase at the last finger position.
		Input.touches = en_finger == null ? new Touch[0] : new Touch[] { new Touch { phase = en_finger.Value, position = v_finger } };
		Engine.Frame();
		// After a frame, Began or Moved becomes Stationary and Ended clears the finger. Example:
		// `touch`, `wait` of 2 frames, `release` gives Began, Stationary, Stationary, Ended, then
		// no touch.
		if (en_finger != null) { en_finger = en_finger == TouchPhase.Ended ? (TouchPhase?)null : TouchPhase.Stationary; }
	}

	/// <summary>
	/// Sets the phase and position, then runs exactly one frame.
	/// </summary>
	private void Finger(TouchPhase phase, Vector2 position)
	{
		en_finger = phase;
		v_finger = position;
		Frame();
	}

	/// <summary>"X Y" in screen pixels, or "@NAME": the screen point of that active object.</summary>
	private static Vector2 Point(string[] w)
	{
		if (!w[1].StartsWith("@")) { return new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); }

		GameObject target = GameObject.Find(w[1].Substring(1));
		if (target == null) { throw new ArgumentException("no active object " + w[1].Substring(1)); }
		Camera cam = null;
		// The first object in Engine.Objects that has a Camera is used.
		foreach (GameObject go in Engine.Objects) { if (cam == null) { cam = go.GetComponent<Camera>(); } }
		return cam.WorldToScreenPoint(target.transform.position);
	}

	/// <summary>
	/// Takes one component of type T per object, and only from objects active in the hierarchy.
	/// </summary>
	private static List<T> Active<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (GameObject go in Engine.Objects)
		{
			T c = go.GetComponent<T>();
			if (c != null && go.activeInHierarchy) { found.Add(c); }
		}
		return found;
	}

	private void ReportPanels()
	{
		List<string> names = new List<string>();
		foreach (UIPanel panel in Active<UIPanel>()) { names.Add(panel.name); }
		string panels = string.Join(", ", names);
		// An empty list prints nothing but is still stored, so the next non-empty list is printed
		// even if it matches an earlier one.
		if (panels != s_panels && panels.Length > 0) { Console.WriteLine("[panel] " + panels); }
		s_panels = panels;
	}

	private static void Look()
	{
		foreach (UIPanel panel in Active<UIPanel>()) { Console.WriteLine("panel " + panel.name); }
		foreach (UILabel label in Active<UILabel>()) { Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "label {0}: \"{1}\" alpha {2:0.00}", label.name, label.text, label.alpha)); }
		foreach (UIProgressBar bar in Active<UIProgressBar>()) { Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "bar {0}: {1:0.00}", bar.name, bar.value)); }
	}

	/// <summary>
	/// Prints every object with that exact name, inactive ones included; the sound part appears
	/// only when the object has an AudioSource.
	/// </summary>
	private static void Show(string name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name != name) { continue; }
			AudioSource sound = go.GetComponent<AudioSource>();
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1}, at {2}, angle {3:0.0}{4}", go.name, go.activeInHierarchy ? "active" : "inactive",
				go.transform.position, go.transform.eulerAngles.z, sound == null ? string.Empty : (sound.isPlaying ? ", sound playing" : ", sound off")));
		}
	}
}
