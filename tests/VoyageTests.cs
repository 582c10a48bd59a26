// The voyage through the Game scene: sailing and ports, the story book, the roulette, the world
// map and logbook, monsters, battle and jail, offline sailing.
using System;
using UnityEngine;
using Xunit;

public class VoyageTests : IDisposable
{
	const string Popups = "Game/UI/Popups/";
	readonly TestHost m_host = new TestHost();

	public void Dispose()
	{
		m_host.Dispose();
	}

	// Closes the game after changing its save (as time or an earlier session left it), and starts
	// it again.
	void Relaunch(Action<UserSaveData> change)
	{
		change(Save);
		Save.SaveData();
		m_host.Start();
	}

	// The player was away that many seconds.
	void Away(UserSaveData s, int seconds)
	{
		s.userLastTime = Singleton<TimeManager>.instance.GetOnlineTime() - seconds * 1000L;
	}

	UserSaveData Save => m_host.Save;
	static MapUI Map => UnityEngine.Object.FindObjectOfType<MapUI>();
	bool Shown(string path) => m_host.Shown(path);
	string Text(string path) => m_host.Text(path);
	void Tap(string path) => m_host.Tap(path);

	// Waits until the object is shown, at most the given seconds.
	void WaitFor(string path, float seconds)
	{
		for (float t = 0; t < seconds && !Shown(path); t += 1)
			m_host.Wait(1);
		Assert.True(Shown(path), path);
	}

	// Arrives at port 2 at launch: 200 s away sail its 1 km leg.
	void ArriveAtPort2()
	{
		Relaunch(s => Away(s, 200));
		m_host.Wait(2.5f);
		Assert.True(Shown(Popups + "PortInCenter"));
	}

	[Fact]
	public void ShipSailsArrivesGetsATicketAndSailsOn()
	{
		// Time away moves the ship on: 170 s at 20 km/h, most of the 1 km leg.
		Relaunch(s => Away(s, 170));
		Assert.False(Shown(Popups + "PortInCenter"));
		Assert.InRange(Map.distanceProgress, 0.9f, 0.99f);

		WaitFor(Popups + "PortInCenter", 20);
		m_host.Wait(1.5f);
		Assert.Equal("Gull Point", Text(Popups + "PortInCenter/m_portNameLabel"));
		Assert.Equal("Tickets: 1", Text(Popups + "PortInCenter/MiniGameBtn/m_minigameCountLabel"));
		Assert.Equal(1, Save.ticket);
		Assert.Equal(1, Save.distance);
		m_host.Wait(30);
		Assert.Equal(1, Map.distance);

		Tap(Popups + "PortInCenter/CloseBtn");
		m_host.Wait(2);
		Assert.False(Shown(Popups + "PortInCenter"));
		Assert.Equal(3, Map.targetPortIdx);
		m_host.Wait(36);
		Assert.InRange(Map.distanceProgress, 0.18f, 0.22f);
	}

	[Fact]
	public void FirstVisitShowsTheStoryAndASecondDoesNot()
	{
		ArriveAtPort2();
		Assert.True(Shown(Popups + "ScenarioPopup"));
		Assert.Equal("Log 2: Gull Point", Text(Popups + "ScenarioPopup/m_bookObj/m_scenarioTitleLabel"));
		string story = "Gulls follow the boat all the way in.\nThe crew shares the catch with them.";
		string text = Popups + "ScenarioPopup/m_bookObj/m_scrollView/ScenarioText";
		Assert.True(Text(text).Length < story.Length, "still typing");
		Tap(Popups + "ScenarioPopup/m_bookObj/Skip");
		Assert.Equal(story, Text(text));
		Assert.False(Shown(Popups + "ScenarioPopup/m_bookObj/Skip"));
		Tap(Popups + "ScenarioPopup/CloseBtn");
		Assert.False(Shown(Popups + "ScenarioPopup"));

		// Back to the start of the voyage (as a rebirth leaves it): port 2 again.
		Relaunch(s => { s.targetPort = 2; s.distance = 0; Away(s, 200); });
		m_host.Wait(2.5f);
		Assert.True(Shown(Popups + "PortInCenter"));
		Assert.False(Shown(Popups + "ScenarioPopup"));
	}

	// A spin after Random.InitState(seed) lands on the segment of that seed.
	void Spin(string button, int seed)
	{
		UnityEngine.Random.InitState(seed);
		Tap(Popups + "MiniGame/" + button);
		m_host.Wait(3.5f);
	}

	/// <summary>A seed whose first Random.Range(1, 9) is the segment (the spinner draws one).</summary>
	static int SeedFor(int segment)
	{
		int seed = 0;
		for (;; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.Range(1, 9) == segment)
				return seed;
		}
	}

	[Fact]
	public void RouletteSpendsATicketSpinsTwiceOffersTheAdSpinAndPaysTheTier()
	{
		ArriveAtPort2();
		Tap(Popups + "PortInCenter/MiniGameBtn");
		Assert.Equal(0, Save.ticket);
		Assert.True(Shown(Popups + "MiniGame"));

		Spin("SpinBtn", SeedFor(1));
		Assert.False(Shown(Popups + "MiniGame/AdSpinBtn"));
		Spin("SpinBtn", SeedFor(4));
		Assert.Equal("12500", Text(Popups + "MiniGame/m_ScoreLabel"));
		Assert.False(Shown(Popups + "MiniGame/SpinBtn"));
		Assert.True(Shown(Popups + "MiniGame/AdSpinBtn"));

		// The ad is watched, the third spin makes 27500: 1 to 10 diamonds.
		int diamonds = Save.diamond;
		UnityEngine.Random.InitState(SeedFor(7));
		Tap(Popups + "MiniGame/AdSpinBtn");
		m_host.Wait(3.5f);
		Assert.Equal("27500", Text(Popups + "MiniGame/m_ScoreLabel"));
		Assert.True(Shown(Popups + "MiniGame/m_ResultPopup"));
		int paid = int.Parse(Text(Popups + "MiniGame/m_ResultPopup/m_ResultAmountLabel"));
		Assert.InRange(paid, 1, 10);
		Assert.Equal(diamonds + paid, Save.diamond);

		Tap(Popups + "MiniGame/m_ResultPopup/ResultPopupClose");
		Assert.Equal("+" + paid, Text("Game/UI/Effects/RouletteEffect/Effect/m_amountLabel"));
		m_host.Wait(2);
		Assert.Null(Engine.Find("Game/UI/Effects/RouletteEffect"));
	}

	[Fact]
	public void RouletteStoppedMidSpinPaysNothingAndTheNextRouletteSpins()
	{
		Relaunch(s => { Away(s, 200); s.ticket = 1; });
		m_host.Wait(2.5f);
		Tap(Popups + "PortInCenter/MiniGameBtn");
		Spin("SpinBtn", SeedFor(4));
		Spin("SpinBtn", SeedFor(6));
		long gold = Save.gold;
		int diamonds = Save.diamond, pearls = Save.blackPearl;

		// Stopped while the ad spin turns to a 15000 segment: 5500 stays below every tier.
		UnityEngine.Random.InitState(SeedFor(7));
		Tap(Popups + "MiniGame/AdSpinBtn");
		Tap(Popups + "MiniGame/ResultPopupOpen");
		m_host.Wait(3.5f);
		Assert.False(Shown(Popups + "MiniGame"));
		Assert.Equal((gold, diamonds, pearls), (Save.gold, Save.diamond, Save.blackPearl));

		Tap(Popups + "PortInCenter/MiniGameBtn");
		Spin("SpinBtn", SeedFor(1));
		Assert.Equal("10000", Text(Popups + "MiniGame/m_ScoreLabel"));
	}

	float X(string port) => m_host.Find(Popups + "WorldMap/m_mapView/Ports/" + port).transform.localPosition.x;

	[Fact]
	public void WorldMapAndLogbookListTheReachedPortsByArea()
	{
		// Ports 2..12 reached, sailing to 13 (legs 2-12 are 20 km).
		Relaunch(s => { s.record_port = 12; s.targetPort = 13; s.distance = 20; });
		Tap("Game/UI/Map/WorldMapOpenBtn");
		for (int port = 1; port <= 50; port++)
			Assert.Equal(port <= 12, Shown(Popups + "WorldMap/m_mapView/Ports/Port" + port));
		float ship = m_host.Find(Popups + "WorldMap/m_mapView/m_shipIconObj").transform.localPosition.x;
		Assert.InRange(ship, X("Port12"), X("Port13") - 1);

		Tap(Popups + "WorldMap/ScenarioBtn");
		string area2 = Text(Popups + "ScenarioPage/m_scrollView/m_textLabel");
		Assert.Contains("Log 11:", area2);
		Assert.Contains("Log 12:", area2);
		Assert.DoesNotContain("Log 13:", area2);
		Assert.False(Shown(Popups + "ScenarioPage/RightBtn"));

		Tap(Popups + "ScenarioPage/LeftBtn");
		string area1 = Text(Popups + "ScenarioPage/m_scrollView/m_textLabel");
		for (int port = 2; port <= 10; port++)
			Assert.Contains("Log " + port + ":", area1);
		Assert.DoesNotContain("Log 1:", area1);
		Assert.False(Shown(Popups + "ScenarioPage/LeftBtn"));
		Assert.True(Shown(Popups + "ScenarioPage/RightBtn"));
	}

	[Fact]
	public void MonsterAlertLeadsToABattleThatIsFledOrWonAndJailsTheMonster()
	{
		// At sea in area 1, six minutes from port 6 (a 2 km leg).
		Relaunch(s => { s.targetPort = 6; s.distance = 4; });
		WaitFor("Game/UI/MonsterEventBtn", 185);
		Tap("Game/UI/MonsterEventBtn");
		Assert.True(Shown(Popups + "BattleUI"));
		Tap(Popups + "BattleUI/EscapeBtn");
		Assert.False(Shown(Popups + "BattleUI"));
		Assert.Equal(0, Save.GetPrisonData(1));

		Relaunch(s => { s.targetPort = 6; s.distance = 4; });
		WaitFor("Game/UI/MonsterEventBtn", 185);
		Tap("Game/UI/MonsterEventBtn");
		string name = Text(Popups + "BattleUI/m_nameLabel");
		// Monsters 1 and 2 (60 and 120 hp) against 5 damage a second.
		for (int t = 0; t < 30 && Shown(Popups + "BattleUI"); t++)
			m_host.Wait(1);
		Assert.False(Shown(Popups + "BattleUI"));
		Assert.Equal(1, Save.record_monsterCount);
		int monster = Save.GetPrisonData(1);
		Assert.Equal(LocalTable.text(MonsterTable.name(monster)), name);
		Assert.Equal(1, MonsterTable.area(monster));
		Assert.Equal(0, Save.GetPrisonData(2));
	}

	[Fact]
	public void JailedMonsterPaysPearlsCanBeSoldAndACellCanBeBought()
	{
		Relaunch(s => { s.SetPrisonData(1, 1); s.SetPrisonMonsterData(1, 3); s.diamond = 100; });
		int pearls = Save.blackPearl;
		long gold = Save.gold;
		Tap("Game/UI/Right/JailBtn");
		Assert.StartsWith("Giant Crab: +1 black pearls in 00:0", Text(Popups + "JailPage/m_jailPanel/Cell1/Label"));
		m_host.Wait(3.5f);
		Assert.Equal(pearls + 1, Save.blackPearl);
		Assert.Matches(@"^Giant Crab: \+1 black pearls in (10:00|09:5\d)$", Text(Popups + "JailPage/m_jailPanel/Cell1/Label"));

		Tap(Popups + "JailPage/m_jailPanel/Cell1");
		Assert.Equal("Sell Giant Crab for 10000 gold?", Text(Popups + "JailPage/JailPopup/JailSellPopup/m_sellLabel"));
		Tap(Popups + "JailPage/JailPopup/JailSellPopup/SellBtn");
		Assert.Equal(gold + 10000, Save.gold);
		Assert.Equal("Empty cell", Text(Popups + "JailPage/m_jailPanel/Cell1/Label"));

		Tap(Popups + "JailPage/m_jailPanel/Cell4");
		Tap(Popups + "JailPage/JailPopup/JailBuyPopup/BuyBtn");
		Assert.Equal(50, Save.diamond);
		Assert.Equal(4, Save.prisonLevel);
		Assert.Equal("New cell: 80 diamonds", Text(Popups + "JailPage/m_jailPanel/Cell5/Label"));
	}

	[Fact]
	public void OfflineSailingStopsAtTheNextPort()
	{
		Relaunch(s => Away(s, 36000));
		m_host.Wait(1.5f);
		Assert.Equal(1, Map.distance);
		Assert.Equal(3, Save.targetPort);
		Assert.Equal(1, Save.ticket);
	}

	[Fact]
	public void CaptainSpeedAndPotion3SpeedTheShipUp()
	{
		// Ability 1 at level 4 is 20 % faster, potion 3 twice: 48 km/h for 60 s is 0.8 km.
		Relaunch(s => { s.SetCaptainLevel(1, 4); s.SetPotionTimeData(3, 1800); Away(s, 60); });
		Assert.InRange(Map.distanceProgress, 0.8f, 0.85f);
	}
}
