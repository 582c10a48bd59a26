// Issue "Pages": the materials, crew, gear, captain and ship pages and the menu badges, played
// through the host's Game scene from a save set up for each job.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PagesTests
{
	const string Pages = "Game/UI/Pages/";
	const string Mat = Pages + "MaterialsPage/m_scrollViewGrid/";
	const string Crew = Pages + "SailorPage/m_uiScrollView/m_scrollViewGrid/";
	const string Gear = Pages + "GoodsPage/m_scrollViewGrid/";
	const string Captain = Pages + "CaptainPage/m_scrollViewGrid/";
	const string Ship = Pages + "ShipPage/m_uiScrollView/m_scrollViewGrid/";
	const string AskOk = "Game/UI/Popups/BuyAskPopup/OkBtn";

	/// <summary>Starts a new game, writes the setup into its save and starts again from it.</summary>
	static HostSession Play(string name, Action<UserSaveData> setup)
	{
		string dir = Path.Combine(Path.GetTempPath(), "pages-tests", name);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
		for (int run = 0; run < 2; run++)
		{
			HostSession s = new HostSession();
			s.Start(new HostOptions { DataDir = dir, Seed = 1 });
			s.Wait(5);
			if (run == 1)
				return s;
			setup(Save);
			Save.SaveData();
		}
		return null;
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
	public void SellingAMaterialPaysItsPriceForTheStack()
	{
		HostSession s = Play("sell", d => d.SetMaterialsCount(3, 5));
		s.Tap("Game/UI/Menu/Btn_Mat");
		Assert.Equal("Canvas x5", Text(s, Mat + "3/m_nameLabel"));
		long gold = Save.gold;
		s.Tap(Mat + "3/MatSellBtn");
		Assert.Equal(gold + 5 * 180, Save.gold);
		Assert.Equal(0, Save.GetMaterialsCount(3));
		Assert.Equal("Canvas x0", Text(s, Mat + "3/m_nameLabel"));
	}

	[Fact]
	public void ExchangingTurnsThreeOfAMaterialIntoOneOfTheNext()
	{
		HostSession s = Play("exchange", d => { d.SetMaterialsCount(1, 4); d.gold = 1000; });
		s.Tap("Game/UI/Menu/Btn_Mat");
		s.Tap(Mat + "1/MatExBtn");
		Assert.Equal(950, Save.gold);
		Assert.Equal("Driftwood x1", Text(s, Mat + "1/m_nameLabel"));
		Assert.Equal("Rope x1", Text(s, Mat + "2/m_nameLabel"));
	}

	[Fact]
	public void ExchangeAllFillsTheNextMaterialFromTheWholeChain()
	{
		HostSession s = Play("exchange-all", d => { d.SetMaterialsCount(1, 10); d.gold = 1000; });
		s.Tap("Game/UI/Menu/Btn_Mat");
		// Row 2's exchange-all makes canvas: 9 driftwood into 3 rope, the 3 rope into 1 canvas.
		s.Tap(Mat + "2/MatAllExBtn");
		Assert.Equal(1000 - 3 * 50 - 110, Save.gold);
		Assert.Equal("Driftwood x1", Text(s, Mat + "1/m_nameLabel"));
		Assert.Equal("Rope x0", Text(s, Mat + "2/m_nameLabel"));
		Assert.Equal("Canvas x1", Text(s, Mat + "3/m_nameLabel"));
	}

	[Fact]
	public void HiringASailorWithGoldThenUpgradingIt()
	{
		HostSession s = Play("hire", d => d.gold = 1000000);
		s.Tap("Game/UI/Menu/Btn_Fman");
		s.Tap(Crew + "0/SailorBuyGoldBtn");
		Assert.Equal(1, Save.sailorCount);
		Assert.Equal("1", Text(s, "Game/UI/Menu/Btn_Fman/m_SailorLabel"));
		s.Tap(Crew + "1/SailorBuyGoldBtn");
		Assert.Equal(2, Save.GetSailorLevel(1));
		Assert.StartsWith("LV.2 ", Text(s, Crew + "1/m_nameLabel"));
		Assert.True(Shown(s, Crew + "0/SailorBuyGoldBtn"));
	}

	[Fact]
	public void HiringASailorWithDiamondsAsksFirst()
	{
		HostSession s = Play("hire-diamonds", d => d.diamond = 100);
		s.Tap("Game/UI/Menu/Btn_Fman");
		s.Tap(Crew + "0/SailorBuyDiamondBtn");
		Assert.Equal(0, Save.sailorCount);
		int price = SailorUpgradeTable.upgradDiamond(1, 1);
		s.Tap(AskOk);
		Assert.Equal(1, Save.sailorCount);
		Assert.Equal(100 - price, Save.diamond);
	}

	[Fact]
	public void HiringWithoutEnoughGoldIsRefusedWithATip()
	{
		HostSession s = Play("hire-poor", d => d.gold = 0);
		s.Tap("Game/UI/Menu/Btn_Fman");
		s.Tap(Crew + "0/SailorBuyGoldBtn");
		Assert.Equal(0, Save.sailorCount);
		Assert.Equal("Not enough gold.", Text(s, "Game/UI/GameTip/m_tipRoot/m_tipLabel"));
		Assert.True(Shown(s, "Game/UI/GameTip/m_tipRoot"));
	}

	[Fact]
	public void UpgradingEachGearItemRaisesItsValue()
	{
		HostSession s = Play("gear", d => { d.gold = 1000000; d.SetMaterialsCount(1, 40); });
		GameManager gm = Singleton<GameManager>.instance;
		int hold = gm.GetFisheryRemainingSpace();
		int storage = gm.GetStorageRemainingSpace();
		s.Tap("Game/UI/Menu/Btn_Gear");
		for (int item = 1; item <= 4; item++)
			s.Tap(Gear + item + "/ItemUpgradeGoldBtn");

		Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { Save.fisheryLevel, Save.storageLevel, Save.fishnetLevel, Save.baitLevel });
		Assert.Equal(hold + 90, gm.GetFisheryRemainingSpace());
		Assert.Equal(storage + 40 + 40, gm.GetStorageRemainingSpace());
		Assert.Equal("Catches 5 kinds of fish > 6", Text(s, Gear + "3/m_valueLabel"));
		Assert.Equal(1000000 - 5000 - 5000 - 10000 - 8000, Save.gold);
	}

	[Fact]
	public void UpgradingCaptainAbilitiesWithBlackPearlsAndDiamonds()
	{
		HostSession s = Play("captain", d => { d.blackPearl = 100; d.diamond = 100; });
		s.Tap("Game/UI/Menu/Btn_Captain");
		s.Tap(Captain + "6/CaptainUpgradeBtn");
		s.Tap(Captain + "1/CaptainUpgradeBtn");
		Assert.Equal(80, Save.blackPearl);
		Assert.Equal(90, Save.diamond);
		Assert.Equal("LV.1 Fish Prices", Text(s, Captain + "6/m_nameLabel"));
		Assert.Equal("5% > 10%", Text(s, Captain + "1/m_valueLabel"));
		Assert.Equal("LV.2", Text(s, "Game/UI/Menu/Btn_Captain/m_CaptainLabel"));
	}

	[Fact]
	public void BuyingShipsWithGoldAndDiamondsThenSwitchingBack()
	{
		HostSession s = Play("ships", d => { d.gold = 100000; d.diamond = 100; d.SetMaterialsCount(1, 30); });
		s.Tap("Game/UI/Menu/Btn_Ship");
		// The ship page is switched on by its tab and builds its rows in the next frame.
		s.Wait(0.1f);
		Assert.True(Shown(s, Ship + "2/ShipBuyGoldBtn"));
		Assert.True(Shown(s, Ship + "3/ShipLockBtn"));
		s.Tap(Ship + "2/ShipBuyGoldBtn");
		Assert.Equal(70000, Save.gold);
		Assert.Equal(2, Save.useShipLevel);

		s.Tap(Ship + "3/ShipBuyDiamondBtn");
		Assert.Equal(2, Save.shipLevel);
		s.Tap(AskOk);
		Assert.Equal(40, Save.diamond);
		Assert.Equal(3, Save.useShipLevel);
		Assert.Equal("LV.3", Text(s, "Game/UI/Menu/Btn_Ship/m_ShipLabel"));

		s.Tap(Ship + "1/ShipStanbyBtn");
		Assert.Equal(1, Save.useShipLevel);
		Assert.True(Shown(s, Ship + "1/ShipUseBtn"));
		Assert.True(Shown(s, Ship + "3/ShipStanbyBtn"));
		Assert.True(Shown(s, Ship + "4/ShipBuyDiamondBtn"));
	}

	[Fact]
	public void TheLastMaterialOffersNoExchange()
	{
		HostSession s = Play("last-material", d => d.SetMaterialsCount(15, 1));
		s.Tap("Game/UI/Menu/Btn_Mat");
		Assert.False(Shown(s, Mat + "15/MatExBtn"));
		Assert.False(Shown(s, Mat + "15/MatAllExBtn"));
		s.Tap(Mat + "15/MatSellBtn");
		Assert.Equal(0, Save.GetMaterialsCount(15));
	}

	[Fact]
	public void TheGearBadgeLightsOnceAnUpgradeIsAffordable()
	{
		HostSession s = Play("gear-badge", d => { d.gold = 0; d.SetMaterialsCount(1, 10); });
		Assert.False(Shown(s, "Game/UI/Menu/Btn_Gear/ConfirmIcon"));
		s.Tap("Game/UI/Debug/AddGoldTest");
		Assert.True(Shown(s, "Game/UI/Menu/Btn_Gear/ConfirmIcon"));
		s.Tap("Game/UI/Menu/Btn_Gear");
		Assert.True(Shown(s, Gear + "1/m_confirmIcon"));
	}

	[Fact]
	public void TheCaptainBadgeFollowsTheBlackPearls()
	{
		HostSession s = Play("captain-badge", d => d.blackPearl = 20);
		Assert.True(Shown(s, "Game/UI/Menu/Btn_Captain/ConfirmIcon"));
		s.Tap("Game/UI/Menu/Btn_Captain");
		Assert.True(Shown(s, Captain + "3/m_confirmIcon"));
		Assert.False(Shown(s, Captain + "1/m_confirmIcon"));
		s.Tap(Captain + "3/CaptainUpgradeBtn");
		Assert.False(Shown(s, "Game/UI/Menu/Btn_Captain/ConfirmIcon"));
		Assert.False(Shown(s, Captain + "3/m_confirmIcon"));
	}
}
