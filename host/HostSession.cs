// One run of the game as Unity would play it: sets the device up, registers the two scenes, loads
// "Loading" and then does what the player does - lets time pass, taps buttons, presses keys,
// switches focus, and reads the labels on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class HostSession
{
	/// <summary>Objects moved this far sideways are off the screen (GameManager hides its pages
	/// at x = -2000, the dolphin event its side panels at -1000 and 2000).</summary>
	const float OffScreen = 1000f;

	bool m_quit;

	/// <summary>True after the "quit" command or once the game has called Application.Quit.</summary>
	public bool Ended
	{
		get { return m_quit || Engine.QuitRequested; }
	}

	/// <summary>Sets up the device from the options, registers the scenes and loads "Loading".</summary>
	public void Start(HostOptions options)
	{
		Engine.Reset();
		Directory.CreateDirectory(options.DataDir);
		Application.persistentDataPath = options.DataDir;
		Application.systemLanguage = options.Language;
		if (options.Seed.HasValue)
			UnityEngine.Random.InitState(options.Seed.Value);
		Application.internetReachability = options.Offline
			? NetworkReachability.NotReachable
			: NetworkReachability.ReachableViaLocalAreaNetwork;
		// The game's receipt server is the stand-in on this machine.
		WWW.redirects[ReceiptServer.Address] = ReceiptServer.Start();

		Engine.RegisterScene("Loading", LoadingScene.Build);
		Engine.RegisterScene("Game", GameScene.Build);
		Engine.LoadScene("Loading");
	}

	/// <summary>Lets that many seconds of game time pass.</summary>
	public void Wait(float seconds)
	{
		Engine.Advance(seconds);
	}

	/// <summary>The GameObject at the path ("Game/UI/#2/Name"), active or not; null when none.</summary>
	public GameObject Find(string path)
	{
		return Engine.Find(path);
	}

	/// <summary>Runs the onClick of the button at the path, as a tap on it does; only a button
	/// the player can reach: active, on the screen and enabled.</summary>
	public void Tap(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			throw new InvalidOperationException("no object " + path);
		if (!go.activeInHierarchy)
			throw new InvalidOperationException("not active: " + path);
		if (!OnScreen(go))
			throw new InvalidOperationException("off the screen: " + path);
		UIButton button = go.GetComponent<UIButton>();
		if (button == null)
			throw new InvalidOperationException("not a button: " + path);
		if (!button.isEnabled)
			throw new InvalidOperationException("button disabled: " + path);
		try
		{
			EventDelegate.Execute(button.onClick);
		}
		catch (Exception e)
		{
			// A handler that throws in Unity leaves an error in the log and the game goes on.
			Engine.Exceptions.Add(e);
			Debug.LogError(e.ToString());
			throw new InvalidOperationException("tap " + path + " threw " + e.GetType().Name + ": " + e.Message);
		}
	}

	/// <summary>Presses "escape" or "home" for one frame.</summary>
	public void Key(string name)
	{
		switch (name)
		{
		case "escape":
			Engine.PressKey(KeyCode.Escape);
			break;
		case "home":
			Engine.PressKey(KeyCode.Home);
			break;
		default:
			throw new InvalidOperationException("unknown key " + name);
		}
		Engine.Frame();
	}

	/// <summary>The app goes to the background (false) or comes back (true).</summary>
	public void Focus(bool on)
	{
		Engine.SetFocus(on);
	}

	/// <summary>"path: text" of every label on the screen under the path (everything when null):
	/// active, and not moved off the screen.</summary>
	public List<string> Screen(string path = null)
	{
		List<string> lines = new List<string>();
		if (string.IsNullOrEmpty(path))
		{
			foreach (GameObject root in Engine.Roots)
				Collect(root, root.name, lines);
		}
		else
		{
			GameObject go = Find(path);
			if (go == null)
				throw new InvalidOperationException("no object " + path);
			if (go.activeInHierarchy && OnScreen(go))
				Collect(go, path.TrimEnd('/'), lines);
		}
		return lines;
	}

	static bool OnScreen(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (Mathf.Abs(t.localPosition.x) >= OffScreen)
				return false;
		}
		return true;
	}

	static void Collect(GameObject go, string path, List<string> lines)
	{
		if (!go.activeSelf || Mathf.Abs(go.transform.localPosition.x) >= OffScreen)
			return;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled)
			lines.Add(path + ": " + (label.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			Collect(child, path + "/" + Segment(t, i), lines);
		}
	}

	/// <summary>The child's name, or "#index" when a sibling has the same name.</summary>
	static string Segment(Transform parent, int index)
	{
		string name = parent.GetChild(index).name;
		for (int i = 0; i < parent.childCount; i++)
		{
			if (i != index && parent.GetChild(i).name == name)
				return "#" + index;
		}
		return name;
	}

	/// <summary>Runs one command line; returns what it prints.</summary>
	public List<string> Execute(string line)
	{
		List<string> output = new List<string>();
		string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return output;
		string arg = words.Length > 1 ? words[1].Trim() : null;
		try
		{
			switch (words[0])
			{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
					throw new InvalidOperationException("usage: wait SECONDS");
				Wait(seconds);
				break;
			case "tap":
				Tap(Need(arg, "tap PATH"));
				break;
			case "key":
				Key(Need(arg, "key escape|home"));
				break;
			case "focus":
				if (arg != "on" && arg != "off")
					throw new InvalidOperationException("usage: focus off|on");
				Focus(arg == "on");
				break;
			case "screen":
				output.AddRange(Screen(arg));
				break;
			case "quit":
				m_quit = true;
				break;
			default:
				throw new InvalidOperationException("unknown command " + words[0]);
			}
		}
		catch (InvalidOperationException e)
		{
			output.Add("error: " + e.Message);
		}
		return output;
	}

	static string Need(string arg, string usage)
	{
		if (string.IsNullOrEmpty(arg))
			throw new InvalidOperationException("usage: " + usage);
		return arg;
	}
}
