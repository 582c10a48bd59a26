// Issue "Popups and settings": the settings popup (sound, cloud save and load, sign-in), the
// achievements, rebirth, tutorial, review, prologue, back key, pause and quit, played through the
// host's Game scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so each test gets a fresh host from the field
/// initializer and is cleaned up in Dispose.
/// </summary>
public class PopupsTests : IDisposable
{
	const string Popups = "Game/UI/Popups/";
	const string Menu = Popups + "PopupMenu/";

	readonly TestHost m_host = new TestHost();

	// The settings and achievements popups leave the sign-in and cloud events when they close; an
	// open one would hear the next test's.
	public void Dispose()
	{
		if (m_host.Shown(Popups + "PopupMenu"))
			m_host.Tap(Menu + "Close");
		if (m_host.Shown(Popups + "AchievementsPopup"))
			m_host.Tap(Popups + "AchievementsPopup/Close");
		m_host.Dispose();
	}

	/// <summary>
	/// Shorthands so that the tests read against the single host.
	/// </summary>
	UserSaveData Save => m_host.Save;
	string Text(string path) => m_host.Text(path);
	bool Shown(string path) => m_host.Shown(path);
	void Tap(string path) => m_host.Tap(path);

	[Fact]
	public void MusicAndSoundTogglesChangeTheirLabelsAndAreKept()
	{
		Tap("Game/UI/Top/SetupMenuBtn");
		// On a fresh save the music label reads OFF.
		Assert.Equal("OFF", Text(Menu + "OnClickBgm/m_bgmBtnLabel"));
		Tap(Menu + "OnClickBgm");
		Tap(Menu + "OnClickSfx");
		Assert.Equal("ON", Text(Menu + "OnClickBgm/m_bgmBtnLabel"));
		Assert.Equal("ON", Text(Menu + "OnClickSfx/m_sfxBtnLabel"));

		// Restarts the game, so the labels and the pref checked below have to come from what was
		// stored.
		m_host.Start();
		Tap("Game/UI/Top/SetupMenuBtn");
		Assert.Equal("ON", Text(Menu + "OnClickBgm/m_bgmBtnLabel"));
		// Default 1 is passed, so 0 proves the sound toggle was written to the prefs.
		Assert.Equal(0f, PlayerPrefs.GetFloat("SFXVolume", 1f));
		Tap(Menu + "OnClickSfx");
		Assert.Equal("OFF", Text(Menu + "OnClickSfx/m_sfxBtnLabel"));
	}

	[Fact]
	public void CloudSaveThenLoadRestoresTheProgressWithRecordsPastTheIntRange()
	{
		Tap("Game/UI/Debug/AddGoldTest");
		for (int i = 0; i < 3; i++)
			Save.AddRecordFishCount(int.MaxValue);
		Save.AddRecordDistance(7000000000L);
		long saved = Save.gold;
		Tap("Game/UI/Top/SetupMenuBtn");
		Tap(Menu + "OnClickSave");
		m_host.Wait(1);
		Assert.Equal(LocalTable.text("UI_SAVE_INFO1"), Text(Popups + "MsgPopup2/m_textLabel"));
		Tap(Popups + "MsgPopup2/CloseBtn");

		// Gold is changed and saved locally after the cloud save, so getting the saved amount back
		// proves the load restored the cloud copy.
		Tap("Game/UI/Debug/AddGoldTest");
		Save.SaveData();
		Tap(Menu + "OnClickLoad");
		m_host.Wait(8);
		Assert.Equal(saved, Save.gold);
		Assert.True(Save.record_fishCount >= 3L * int.MaxValue);
		Assert.True(Save.record_distance >= 7000000000L);
	}

	[Fact]
	public void LoadWithNoSavedGameShowsTheLoadFailedMessage()
	{
		Tap("Game/UI/Top/SetupMenuBtn");
		Tap(Menu + "OnClickLoad");
		m_host.Wait(1);
		// On a fresh save the load fails, and the message popup shows the load-failed text.
		Assert.True(Shown(Popups + "MsgPopup2"));
		Assert.Equal(LocalTable.text("UI_LOAD_INFO2"), Text(Popups + "MsgPopup2/m_textLabel"));
	}

	[Fact]
	public void SignInAndOut()
	{
		// The first start signs in from the intro.
		Tap("Game/UI/Top/SetupMenuBtn");
		string label = Menu + "OnClickPlatformLogin/m_googleBtnLabel";
		Assert.Equal("Sign out", Text(label));
		Tap(Menu + "OnClickPlatformLogout");
		m_host.Wait(0.5f);
		// The test waits 0.5 s before each check, so the connection state has time to change
		// before the label is read.
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
		Assert.Equal("Sign in", Text(label));
		Tap(Menu + "OnClickPlatformLogin");
		m_host.Wait(0.5f);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		Assert.Equal("Sign out", Text(label));
	}

	[Fact]
	public void AchievementsShowEveryGoalWithProgressAndSubmitScoresWhenSignedIn()
	{
		Save.record_port = 7;
		// Opening the popup while signed in is what submits the scores; none have been submitted
		// before.
		Assert.Empty(GooglePlayManager.Instance.submittedScores);
		Tap("Game/UI/Left/AchieveBtn");
		m_host.Wait(0.5f);
		for (int i = 1; i <= 18; i++)
		{
			string cell = Popups + "AchievementsPopup/AchievementsCell" + i + "/";
			Assert.Equal(LocalTable.text(AchievementsTable.desc(i)), Text(cell + "m_descLabel"));
			Assert.EndsWith(" / " + AchievementsTable.goal(i), Text(cell + "m_goalLabel"));
		}
		// Cell 18 shows record_port out of its goal: 7 out of 50.
		Assert.Equal("7 / 50", Text(Popups + "AchievementsPopup/AchievementsCell18/m_goalLabel"));

		Assert.Equal(5, GooglePlayManager.Instance.submittedScores.Count);
		Assert.Equal(Save.record_fishCount, GooglePlayManager.Instance.submittedScores["LEADERBOARD_ID_FISH_COUNT"]);
	}

	[Fact]
	public void NormalRebirthPaysBlackPearlsResetsTheRunAndKeepsTheRecords()
	{
		Tap("Game/UI/Top/StoneShopBtn");
		// On a fresh save neither rebirth button is offered.
		Assert.False(Shown(Popups + "RebirthPopup/NormalRebirthBtn"));
		Assert.False(Shown(Popups + "RebirthPopup/SuperRebirthBtn"));
		Tap(Popups + "RebirthPopup/CloseBtn");

		// Ship 8 and port record 7 make rebirth available.
		Save.shipLevel = 8;
		Save.record_port = 7;
		Tap("Game/UI/Top/StoneShopBtn");
		Tap(Popups + "RebirthPopup/NormalRebirthBtn");
		m_host.Wait(8);
		Assert.Equal(1, Save.shipLevel);
		// The rebirth pays the black pearls the table gives for ship 8, takes the ship back to 1,
		// counts one rebirth and keeps the port record.
		Assert.Equal(ShipTable.sellBlackPearl(8), Save.blackPearl);
		Assert.Equal(1, Save.record_rebirthCount);
		Assert.Equal(7, Save.record_port);
	}

	[Fact]
	public void SuperRebirthCosts100DiamondsAndPaysThreeTimes()
	{
		Tap("Game/UI/Debug/AddJemTest");
		Save.shipLevel = 8;
		Tap("Game/UI/Top/StoneShopBtn");
		Tap(Popups + "RebirthPopup/SuperRebirthBtn");
		m_host.Wait(8);
		// Judging by this assert, the debug button gives 10000 diamonds, and the super rebirth
		// takes 100 of them.
		Assert.Equal(10000 - 100, Save.diamond);
		Assert.Equal(3 * ShipTable.sellBlackPearl(8), Save.blackPearl);
		Assert.Equal(1, Save.shipLevel);
	}

	[Fact]
	public void PrologueShowsOnTheFirstStartOnly()
	{
		Assert.True(Shown(Popups + "Prologue"));
		m_host.Start();
		// After a restart of the same save the prologue stays closed.
		Assert.False(Shown(Popups + "Prologue"));
	}

	[Fact]
	public void BackKeyClosesTheTopmostScreenFirst()
	{
		// Losing and then regaining focus opens the pause popup, and play time stays frozen while
		// it shows.
		m_host.Session.Focus(false);
		m_host.Session.Focus(true);
		Assert.True(Shown(Popups + "GamePause"));
		long playTime = Save.userPlayTime;
		m_host.Wait(2);
		Assert.Equal(playTime, Save.userPlayTime);
		m_host.Key("escape");
		Assert.False(Shown(Popups + "GamePause"));
		// Closing the pause with escape brings the time scale back to 1.
		Assert.Equal(1f, Time.timeScale);

		Tap("Game/UI/Top/SetupMenuBtn");
		Tap(Menu + "OnGuideBtn");
		// The guide button opens the guide over the prologue over the settings; each escape closes
		// only the topmost one, while the tutorial stays open.
		foreach (string popup in new[] { "GuidePopup", "Prologue", "PopupMenu" })
		{
			m_host.Key("escape");
			Assert.False(Shown(Popups + popup));
			Assert.True(Shown(Popups + "Tutorial"));
		}

		// During the tutorial the back key only opens and closes the quit popup.
		m_host.Key("escape");
		Assert.True(Shown(Popups + "GameEndPopup"));
		m_host.Key("escape");
		Assert.False(Shown(Popups + "GameEndPopup"));
		Assert.True(Shown(Popups + "Tutorial"));
	}

	[Fact]
	public void QuitPopupOkSavesAndEndsTheProgram()
	{
		Tap("Game/UI/Debug/AddGoldTest");
		long gold = Save.gold;
		// The prologue is closed first, so escape opens the quit popup instead of closing the
		// prologue.
		Tap(Popups + "Prologue/Close");
		m_host.Key("escape");
		Tap(Popups + "GameEndPopup/OkBtn");
		Assert.True(m_host.Session.Ended);

		m_host.Start();
		// The restarted game shows the gold from before the quit, so OK saved it.
		Assert.Equal(gold, Save.gold);
	}

	[Fact]
	public void TutorialRunsFromItsFirstStepToItsEnd()
	{
		const string Tuto = Popups + "Tutorial/";
		// One tap for each of the 11 steps, 0 to 10. Only the first and the last step are passed
		// with the next button; the others wait for the tap they ask for.
		string[] taps = { Tuto + "m_nextBtn", "Game/UI/Pages/FishsalePage/FishAllSellBtn", "Game/UI/Menu/Btn_Fishsale",
			"Game/UI/Menu/Btn_Fman", "Game/UI/Pages/SailorPage/m_uiScrollView/m_scrollViewGrid/0/SailorBuyGoldBtn",
			"Game/UI/Menu/Btn_Captain", "Game/UI/Menu/Btn_Ship", "Game/UI/Menu/Btn_Gear", "Game/UI/Menu/Btn_Mat",
			"Game/UI/Pages/MaterialsPage/m_scrollViewGrid/1/MatExBtn", Tuto + "m_nextBtn" };
		Tap(Popups + "Prologue/Close");
		for (int step = 0; step < taps.Length; step++)
		{
			// Table texts hold a literal backslash-n, which the label shows as a line break.
			Assert.Equal(LocalTable.text("TUTORIAL_STEP_" + step).Replace("\\n", "\n"), Text(Tuto + "m_msgLabel"));
			Assert.Equal(step == 0 || step == 10, Shown(Tuto + "m_nextBtn"));
			Tap(taps[step]);
		}
		Assert.False(Shown(Popups + "Tutorial"));

		m_host.Start();
		// A finished tutorial is not shown again after a restart.
		Assert.False(Shown(Popups + "Tutorial"));
	}

	[Fact]
	public void ReviewPopupOpensAtShipFiveAndOkStopsItComingBack()
	{
		const string Ship = "Game/UI/Pages/ShipPage/m_uiScrollView/m_scrollViewGrid/";
		const string Review = Popups + "ReviewPopup";
		Save.shipLevel = 4;
		// Ship level 4 and 100 each of materials 2 to 4, plus the debug gold, are enough to buy
		// ships 5 to 8 in a row.
		for (int mat = 2; mat <= 4; mat++)
			Save.SetMaterialsCount(mat, 100);
		m_host.Veteran();
		Tap("Game/UI/Debug/AddGoldTest");
		Tap("Game/UI/Menu/Btn_Ship");
		Tap(Ship + "5/ShipBuyGoldBtn");
		Assert.True(Shown(Review));
		Assert.Equal(LocalTable.text("UI_REVIEW_TITLE"), Text(Review + "/m_titleLabel"));

		Tap(Review + "/OkBtn");
		Assert.False(Shown(Review));
		Assert.True(Save.reviewOk);

		// Once reviewOk is set, buying ships 6 to 8 does not bring the popup back.
		for (int level = 6; level <= 8; level++)
			Tap(Ship + level + "/ShipBuyGoldBtn");
		Assert.Equal(8, Save.shipLevel);
		Assert.False(Shown(Review));
	}

	[Fact]
	public void CameraShaderRampsItsStrengthAndChangesShaderAfterSixSeconds()
	{
		CameraShader shader = m_host.Find("Game/Camera").GetComponent<CameraShader>();
		// The material is read through its private field cameraShaderMaterial, by name.
		Material material = (Material)SceneTools.Get(shader, "cameraShaderMaterial");
		string first = material.shader.name;
		List<float> strength = new List<float>();
		// 24 samples 0.25 s apart cover 6 s, which is when the shader has to have changed.
		for (int i = 0; i < 24; i++)
		{
			m_host.Wait(0.25f);
			strength.Add(material.GetFloat("value"));
		}
		Assert.NotEqual(first, material.shader.name);
		Assert.Contains(0f, strength);
		Assert.Contains(1f, strength);
		// The samples must include 0, 1 and a value between them, so the strength ramps instead of
		// jumping.
		Assert.Contains(strength, v => v > 0f && v < 1f);
	}
}
