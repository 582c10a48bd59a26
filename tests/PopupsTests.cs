// Issue "Popups and settings": the settings popup (sound, cloud save and load, sign-in), the
// achievements, rebirth, tutorial, review, prologue, back key, pause and quit, played through the
// host's Game scene.
using System.IO;
using UnityEngine;
using Xunit;

public class PopupsTests
{
	const string Popups = "Game/UI/Popups/";
	const string Menu = Popups + "PopupMenu/";

	/// <summary>Starts the game on the save in a test folder (emptied when fresh) and lets it load.</summary>
	static HostSession Play(string name, bool fresh = true)
	{
		string dir = Path.Combine(Path.GetTempPath(), "popups-tests", name);
		if (fresh && Directory.Exists(dir))
			Directory.Delete(dir, true);
		HostSession s = new HostSession();
		s.Start(new HostOptions { DataDir = dir });
		s.Wait(5);
		return s;
	}

	static UserSaveData Save
	{
		get { return Singleton<GameManager>.instance.userSaveData; }
	}

	static string Text(HostSession s, string path)
	{
		return s.Find(path).GetComponent<UILabel>().text;
	}

	static bool Shown(HostSession s, string path)
	{
		return s.Find(path).activeInHierarchy;
	}

	[Fact]
	public void MusicAndSoundTogglesChangeTheirLabelsAndAreKept()
	{
		HostSession s = Play("sound");
		s.Tap("Game/UI/Top/SetupMenuBtn");
		Assert.Equal("OFF", Text(s, Menu + "OnClickBgm/m_bgmBtnLabel"));
		s.Tap(Menu + "OnClickBgm");
		s.Tap(Menu + "OnClickSfx");
		Assert.Equal("ON", Text(s, Menu + "OnClickBgm/m_bgmBtnLabel"));
		Assert.Equal("ON", Text(s, Menu + "OnClickSfx/m_sfxBtnLabel"));

		s = Play("sound", false);
		s.Tap("Game/UI/Top/SetupMenuBtn");
		Assert.Equal("ON", Text(s, Menu + "OnClickBgm/m_bgmBtnLabel"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("SFXVolume", 1f));
		s.Tap(Menu + "OnClickSfx");
		Assert.Equal("OFF", Text(s, Menu + "OnClickSfx/m_sfxBtnLabel"));
	}

	[Fact]
	public void CloudSaveThenLoadRestoresTheProgress()
	{
		HostSession s = Play("cloud");
		s.Tap("Game/UI/Debug/AddGoldTest");
		long saved = Save.gold;
		s.Tap("Game/UI/Top/SetupMenuBtn");
		s.Tap(Menu + "OnClickSave");
		s.Wait(1);
		Assert.Equal(LocalTable.text("UI_SAVE_INFO1"), Text(s, Popups + "MsgPopup2/m_textLabel"));
		s.Tap(Popups + "MsgPopup2/CloseBtn");

		s.Tap("Game/UI/Debug/AddGoldTest");
		Save.SaveData();
		s.Tap(Menu + "OnClickLoad");
		s.Wait(8);
		Assert.Equal(saved, Save.gold);
	}

	[Fact]
	public void LoadWithNoSavedGameShowsTheLoadFailedMessage()
	{
		HostSession s = Play("noload");
		s.Tap("Game/UI/Top/SetupMenuBtn");
		s.Tap(Menu + "OnClickLoad");
		s.Wait(1);
		Assert.True(Shown(s, Popups + "MsgPopup2"));
		Assert.Equal(LocalTable.text("UI_LOAD_INFO2"), Text(s, Popups + "MsgPopup2/m_textLabel"));
	}

	[Fact]
	public void SignInAndOut()
	{
		// The first start signs in from the intro.
		HostSession s = Play("signin");
		s.Tap("Game/UI/Top/SetupMenuBtn");
		string label = Menu + "OnClickPlatformLogin/m_googleBtnLabel";
		Assert.Equal("Sign out", Text(s, label));
		s.Tap(Menu + "OnClickPlatformLogout");
		s.Wait(0.5f);
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
		Assert.Equal("Sign in", Text(s, label));
		s.Tap(Menu + "OnClickPlatformLogin");
		s.Wait(0.5f);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		Assert.Equal("Sign out", Text(s, label));
	}

	[Fact]
	public void AchievementsShowEveryGoalWithProgressAndSubmitScoresWhenSignedIn()
	{
		HostSession s = Play("achievements");
		Save.record_port = 7;
		Assert.Empty(GooglePlayManager.Instance.submittedScores);
		s.Tap("Game/UI/Left/AchieveBtn");
		s.Wait(0.5f);
		for (int i = 1; i <= 18; i++)
		{
			string cell = Popups + "AchievementsPopup/AchievementsCell" + i + "/";
			Assert.Equal(LocalTable.text(AchievementsTable.desc(i)), Text(s, cell + "m_descLabel"));
			Assert.EndsWith(" / " + AchievementsTable.goal(i), Text(s, cell + "m_goalLabel"));
		}
		Assert.Equal("7 / 50", Text(s, Popups + "AchievementsPopup/AchievementsCell18/m_goalLabel"));

		Assert.Equal(5, GooglePlayManager.Instance.submittedScores.Count);
		Assert.Equal(Save.record_fishCount, GooglePlayManager.Instance.submittedScores["LEADERBOARD_ID_FISH_COUNT"]);
	}

	[Fact]
	public void NormalRebirthPaysBlackPearlsResetsTheRunAndKeepsTheRecords()
	{
		HostSession s = Play("rebirth");
		s.Tap("Game/UI/Top/StoneShopBtn");
		Assert.False(Shown(s, Popups + "RebirthPopup/NormalRebirthBtn"));
		Assert.False(Shown(s, Popups + "RebirthPopup/SuperRebirthBtn"));
		s.Tap(Popups + "RebirthPopup/CloseBtn");

		Save.shipLevel = 8;
		Save.record_port = 7;
		s.Tap("Game/UI/Top/StoneShopBtn");
		s.Tap(Popups + "RebirthPopup/NormalRebirthBtn");
		s.Wait(8);
		Assert.Equal(1, Save.shipLevel);
		Assert.Equal(ShipTable.sellBlackPearl(8), Save.blackPearl);
		Assert.Equal(1, Save.record_rebirthCount);
		Assert.Equal(7, Save.record_port);
	}

	[Fact]
	public void SuperRebirthCosts100DiamondsAndPaysThreeTimes()
	{
		HostSession s = Play("superrebirth");
		s.Tap("Game/UI/Debug/AddJemTest");
		Save.shipLevel = 8;
		s.Tap("Game/UI/Top/StoneShopBtn");
		s.Tap(Popups + "RebirthPopup/SuperRebirthBtn");
		s.Wait(8);
		Assert.Equal(10000 - 100, Save.diamond);
		Assert.Equal(3 * ShipTable.sellBlackPearl(8), Save.blackPearl);
		Assert.Equal(1, Save.shipLevel);
	}

	[Fact]
	public void PrologueShowsOnTheFirstStartOnly()
	{
		HostSession s = Play("prologue");
		Assert.True(Shown(s, Popups + "Prologue"));
		s = Play("prologue", false);
		Assert.False(Shown(s, Popups + "Prologue"));
	}

	[Fact]
	public void BackKeyClosesTheTopmostScreenFirst()
	{
		HostSession s = Play("back");
		s.Focus(false);
		s.Focus(true);
		Assert.True(Shown(s, Popups + "GamePause"));
		long playTime = Save.userPlayTime;
		s.Wait(2);
		Assert.Equal(playTime, Save.userPlayTime);
		s.Key("escape");
		Assert.False(Shown(s, Popups + "GamePause"));
		Assert.Equal(1f, Time.timeScale);

		s.Tap("Game/UI/Top/SetupMenuBtn");
		s.Tap(Menu + "OnGuideBtn");
		foreach (string popup in new[] { "GuidePopup", "Prologue", "PopupMenu" })
		{
			s.Key("escape");
			Assert.False(Shown(s, Popups + popup));
			Assert.True(Shown(s, Popups + "Tutorial"));
		}

		// During the tutorial the back key only opens and closes the quit popup.
		s.Key("escape");
		Assert.True(Shown(s, Popups + "GameEndPopup"));
		s.Key("escape");
		Assert.False(Shown(s, Popups + "GameEndPopup"));
		Assert.True(Shown(s, Popups + "Tutorial"));
	}

	[Fact]
	public void QuitPopupOkSavesAndEndsTheProgram()
	{
		HostSession s = Play("quit");
		s.Tap("Game/UI/Debug/AddGoldTest");
		long gold = Save.gold;
		s.Tap(Popups + "Prologue/Close");
		s.Key("escape");
		s.Tap(Popups + "GameEndPopup/OkBtn");
		Assert.True(s.Ended);

		Play("quit", false);
		Assert.True(Save.gold >= gold);
	}

	[Fact]
	public void CameraShaderRunsFromItsFirstFrameAndChangesShaderAfterSixSeconds()
	{
		HostSession s = Play("shader");
		CameraShader shader = s.Find("Game/Camera").GetComponent<CameraShader>();
		shader.enabled = true;
		s.Wait(0.1f);
		Material material = (Material)SceneTools.Get(shader, "cameraShaderMaterial");
		string first = material.shader.name;
		s.Wait(6);
		Assert.NotEqual(first, material.shader.name);
	}
}
