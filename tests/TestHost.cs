// Runs the game for a test the way the host does: a fresh data folder, the Loading scene, then the
// Game scene once GameManager has finished Init. Tests share one engine, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class TestHost : IDisposable
{
	public readonly HostSession Session = new HostSession();
	public readonly string DataDir;

	public TestHost(bool offline = false)
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start(offline);
	}

	/// <summary>Starts (again) on the same data folder and waits for the Game scene.</summary>
	public void Start(bool offline = false)
	{
		Session.Start(new HostOptions { DataDir = DataDir, Seed = 7, Offline = offline });
		WaitForGame();
	}

	/// <summary>Waits until the Game scene is loaded and its loading overlay has gone.</summary>
	public void WaitForGame()
	{
		for (int i = 0; i < 600 && !(Engine.loadedScene == "Game" && !Session.Find("Game/UI/Loading").activeSelf); i++)
			Session.Wait(0.5f);
		if (Engine.loadedScene != "Game")
			throw new InvalidOperationException("the Game scene did not load");
	}

	/// <summary>A player past the prologue, the tutorial and today's daily reward: saved, then
	/// started again.</summary>
	public TestHost Veteran()
	{
		Save.prologue = true;
		Save.tutoSetp = 11;
		Save.dailyRewardTime = Singleton<TimeManager>.instance.GetOnlineTime();
		Save.SaveData();
		Start();
		return this;
	}

	public GameManager Game { get { return Object.FindObjectOfType<GameManager>(); } }
	public UserSaveData Save { get { return Game.userSaveData; } }

	public void Wait(float seconds) { Session.Wait(seconds); }
	public void Tap(string path) { Session.Tap(path); Session.Wait(0.1f); }
	public void Key(string name) { Session.Key(name); }
	public GameObject Find(string path) { return Session.Find(path); }
	public bool Shown(string path) { GameObject go = Find(path); return go != null && go.activeInHierarchy; }
	public string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	public string Screen(string path = null) { return string.Join("\n", Session.Screen(path)); }

	/// <summary>Ends the run; an exception the game threw on the way (Unity would only log it)
	/// fails the test.</summary>
	public void Dispose()
	{
		Exception thrown = Engine.Exceptions.Count > 0 ? Engine.Exceptions[0] : null;
		Engine.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
		if (thrown != null)
			throw new InvalidOperationException("the game threw during the test", thrown);
	}
}
