// Issue "Pages": the materials, crew, gear, captain and ship pages and the menu badges, played
// through the host's Game scene from a save set up for each job.
using System;
using Xunit;
using Object = UnityEngine.Object;

public class PagesTests
{
	/// <summary>
	/// The crew and ship grids sit under an m_uiScrollView; the materials, gear and captain grids
	/// do not.
	/// </summary>
	const string Pages = "Game/UI/Pages/";
	const string Mat = Pages + "MaterialsPage/m_scrollViewGrid/";
	const string Crew = Pages + "SailorPage/m_uiScrollView/m_scrollViewGrid/";
	const string Gear = Pages + "GoodsPage/m_scrollViewGrid/";
	const string Captain = Pages + "CaptainPage/m_scrollViewGrid/";
	const string Ship = Pages + "ShipPage/m_uiScrollView/m_scrollViewGrid/";
	/// <summary>
	/// The OK button of the confirm popup, which diamond purchases wait for before they are carried
	/// out.
	/// </summary>
	const string AskOk = "Game/UI/Popups/BuyAskPopup/OkBtn";

	/// <summary>A veteran player's game started again from a save with the setup written in.</summary>
	static TestHost Play(Action<UserSaveData> setup)
	{
		TestHost h = new TestHost();
		setup(h.Save);
		// Veteran returns the same host, so callers can hold and dispose it with using.
		return h.Veteran();
	}

	[Fact]
	public void SellingFishRowByRowThenAllPaysCountTimesPriceAndKeepsTheQuestFish()
	{
		using TestHost host = Play(d => { d.questFishIdx = 4; d.questFishQty = 5; });
		GameManager gm = host.Game;
		FishsalePage market = Object.FindObjectOfType<FishsalePage>();
		host.Tap("Game/UI/Menu/Btn_Fishsale");
		for (int idx = 1; idx <= 2; idx++)
		{
			// The payout is worked out from the count and price before the tap, because the sale
			// empties the row.
			long gold = host.Save.gold, pay = gm.GetFishNumber(idx) * market.GetCurrentFishPrice(idx);
			Assert.True(pay > 0);
			// Fish rows are addressed as "#" plus a zero-based position, so fish 1 is "#0", while
			// material rows use the material number.
			host.Tap(Pages + "FishsalePage/m_scrollViewGrid/#" + (idx - 1) + "/FishSellBtn");
			Assert.Equal(gold + pay, host.Save.gold);
			Assert.Equal(0, gm.GetFishNumber(idx));
		}

		long before = host.Save.gold, rest = 0;
		int questFish = gm.GetFishNumber(4);
		for (int idx = 1; idx < 28; idx++)
			rest += idx == 4 ? 0 : gm.GetFishNumber(idx) * market.GetCurrentFishPrice(idx);
		host.Tap(Pages + "FishsalePage/FishAllSellBtn");
		Assert.Equal(before + rest, host.Save.gold);
		Assert.Equal(0, gm.GetFishNumber(3));
		// Guards the next check: with no quest fish in stock, an equality with 0 would prove
		// nothing.
		Assert.True(questFish > 0);
		Assert.Equal(questFish, gm.GetFishNumber(4));
	}

	[Fact]
	public void SellingAMaterialPaysItsPriceForTheStack()
	{
		using TestHost host = Play(d => d.SetMaterialsCount(3, 5));
		host.Tap("Game/UI/Menu/Btn_Mat");
		Assert.Equal("Canvas x5", host.Text(Mat + "3/m_nameLabel"));
		long gold = host.Save.gold;
		host.Tap(Mat + "3/MatSellBtn");
		// Canvas is material 3: 5 of them at 180 each pay 900.
		Assert.Equal(gold + 5 * 180, host.Save.gold);
		Assert.Equal(0, host.Save.GetMaterialsCount(3));
		Assert.Equal("Canvas x0", host.Text(Mat + "3/m_nameLabel"));
	}

	[Fact]
	public void ExchangingTurnsThreeOfAMaterialIntoOneOfTheNext()
	{
		using TestHost host = Play(d => { d.SetMaterialsCount(1, 4); d.gold = 1000; });
		host.Tap("Game/UI/Menu/Btn_Mat");
		host.Tap(Mat + "1/MatExBtn");
		// One exchange takes 3 driftwood and 50 gold for 1 rope: 4 driftwood leave 1, and 1000
		// gold leaves 950.
		Assert.Equal(950, host.Save.gold);
		Assert.Equal("Driftwood x1", host.Text(Mat + "1/m_nameLabel"));
		Assert.Equal("Rope x1", host.Text(Mat + "2/m_nameLabel"));
	}

	[Fact]
	public void ExchangeAllFillsTheNextMaterialFromTheWholeChain()
	{
		using TestHost host = Play(d => { d.SetMaterialsCount(1, 10); d.gold = 1000; });
		host.Tap("Game/UI/Menu/Btn_Mat");
		// Row 2's exchange-all makes canvas: 9 driftwood into 3 rope, the 3 rope into 1 canvas.
		host.Tap(Mat + "2/MatAllExBtn");
		// Three rope exchanges at 50 and one canvas exchange at 110 cost 260, leaving 740 gold.
		Assert.Equal(1000 - 3 * 50 - 110, host.Save.gold);
		Assert.Equal("Driftwood x1", host.Text(Mat + "1/m_nameLabel"));
		Assert.Equal("Rope x0", host.Text(Mat + "2/m_nameLabel"));
		Assert.Equal("Canvas x1", host.Text(Mat + "3/m_nameLabel"));
	}

	[Fact]
	public void HiringASailorWithGoldThenUpgradingIt()
	{
		using TestHost host = Play(d => d.gold = 1000000);
		host.Tap("Game/UI/Menu/Btn_Fman");
		// Row 0 hires; once there is a sailor, row 1 is that sailor and its gold button upgrades
		// it to level 2.
		host.Tap(Crew + "0/SailorBuyGoldBtn");
		Assert.Equal(1, host.Save.sailorCount);
		Assert.Equal("1", host.Text("Game/UI/Menu/Btn_Fman/m_SailorLabel"));
		host.Tap(Crew + "1/SailorBuyGoldBtn");
		Assert.Equal(2, host.Save.GetSailorLevel(1));
		Assert.StartsWith("LV.2 ", host.Text(Crew + "1/m_nameLabel"));
		// After a hire, row 0 still offers the next hire.
		Assert.True(host.Shown(Crew + "0/SailorBuyGoldBtn"));
	}

	[Fact]
	public void HiringASailorWithDiamondsAsksFirst()
	{
		using TestHost host = Play(d => d.diamond = 100);
		host.Tap("Game/UI/Menu/Btn_Fman");
		host.Tap(Crew + "0/SailorBuyDiamondBtn");
		// The diamond hire waits for the confirm popup: nothing is hired and no diamonds are taken
		// until OK.
		Assert.Equal(0, host.Save.sailorCount);
		int price = SailorUpgradeTable.upgradDiamond(1, 1);
		host.Tap(AskOk);
		Assert.Equal(1, host.Save.sailorCount);
		Assert.Equal(100 - price, host.Save.diamond);
	}

	[Fact]
	public void HiringWithoutEnoughGoldIsRefusedWithATip()
	{
		using TestHost host = Play(d => d.gold = 0);
		host.Tap("Game/UI/Menu/Btn_Fman");
		host.Tap(Crew + "0/SailorBuyGoldBtn");
		Assert.Equal(0, host.Save.sailorCount);
		// With 0 gold the hire is refused and a tip shows the reason instead.
		Assert.Equal("Not enough gold.", host.Text("Game/UI/GameTip/m_tipRoot/m_tipLabel"));
		Assert.True(host.Shown("Game/UI/GameTip/m_tipRoot"));
	}

	[Fact]
	public void UpgradingEachGearItemRaisesItsValue()
	{
		using TestHost host = Play(d => { d.gold = 1000000; d.SetMaterialsCount(1, 40); });
		GameManager gm = host.Game;
		int hold = gm.GetFisheryRemainingSpace();
		int storage = gm.GetStorageRemainingSpace();
		host.Tap("Game/UI/Menu/Btn_Gear");
		// Items 1 to 4 are, in the order the next assert checks them, fishery, storage, fishnet
		// and bait.
		for (int item = 1; item <= 4; item++)
			host.Tap(Gear + item + "/ItemUpgradeGoldBtn");

		Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { host.Save.fisheryLevel, host.Save.storageLevel, host.Save.fishnetLevel, host.Save.baitLevel });
		Assert.Equal(hold + 90, gm.GetFisheryRemainingSpace());
		Assert.Equal(storage + 40 + 40, gm.GetStorageRemainingSpace());
		Assert.Equal("Catches 5 kinds of fish > 6", host.Text(Gear + "3/m_valueLabel"));
		// The four upgrades cost 5000 + 5000 + 10000 + 8000 = 28000 gold.
		Assert.Equal(1000000 - 5000 - 5000 - 10000 - 8000, host.Save.gold);
		for (int item = 1; item <= 4; item++)
			Assert.StartsWith(gm.GetMaterialsNumber(ItemUpgradeTable.requireMaterialsIdx(item, 3)) + "/", host.Text(Gear + item + "/ItemUpgradeGoldBtn/m_buyMatLabel"));
		// The captain now catches a fifth species, and three fish a catch.
		Assert.Equal(0, gm.GetFishNumber(5));
		int room = gm.GetFisheryRemainingSpace();
		host.Wait(120);
		Assert.True(gm.GetFishNumber(5) > 0);
		Assert.Equal(0, gm.GetFishNumber(6));
		// Three fish a catch means the space used since the upgrade is a multiple of 3.
		Assert.Equal(0, (room - gm.GetFisheryRemainingSpace()) % 3);
	}

	[Fact]
	public void UpgradingCaptainAbilitiesWithBlackPearlsAndDiamonds()
	{
		using TestHost host = Play(d => { d.blackPearl = 100; d.diamond = 100; });
		host.Tap("Game/UI/Menu/Btn_Captain");
		host.Tap(Captain + "6/CaptainUpgradeBtn");
		host.Tap(Captain + "1/CaptainUpgradeBtn");
		// Row 6 costs 20 black pearls (100 to 80) and row 1 costs 10 diamonds (100 to 90).
		Assert.Equal(80, host.Save.blackPearl);
		Assert.Equal(90, host.Save.diamond);
		Assert.Equal("LV.1 Fish Prices", host.Text(Captain + "6/m_nameLabel"));
		Assert.Equal("5% > 10%", host.Text(Captain + "1/m_valueLabel"));
		// The captain menu label reads LV.2 after these two upgrades.
		Assert.Equal("LV.2", host.Text("Game/UI/Menu/Btn_Captain/m_CaptainLabel"));
	}

	// Gold the tap on the row's gold button charges; the row showed that price.
	static void ChargesWhatItShows(TestHost host, string row)
	{
		long gold = host.Save.gold;
		string shown = host.Text(row + "SailorBuyGoldBtn/m_buyGoldLabel");
		host.Tap(row + "SailorBuyGoldBtn");
		// "##,#" puts the current culture's group separators in the amount, as the price label
		// shows them.
		Assert.Equal((gold - host.Save.gold).ToString("##,#"), shown);
	}

	[Fact]
	public void GoldSavingsDiscountsEveryCrewRowIncludingTheHireRow()
	{
		using TestHost host = Play(d => { d.gold = 1000000; d.sailorCount = 1; d.SetSailorLevel(1, 1); });
		host.Tap("Game/UI/Menu/Btn_Fman");
		// The debug button adds diamonds so that captain row 9 can be bought.
		host.Tap("Game/UI/Debug/AddJemTest");
		host.Tap("Game/UI/Menu/Btn_Captain");
		host.Tap(Captain + "9/CaptainUpgradeBtn");
		Assert.Equal(1, host.Save.GetCaptainLevel(9));

		host.Tap("Game/UI/Menu/Btn_Fman");
		// Row 9 takes 2 % off: the price of the next sailor (2) times 98 / 100 with integer
		// division. For example, 10000 becomes 9800.
		Assert.Equal((SailorUpgradeTable.upgradGold(2, 1) * 98 / 100).ToString("##,#"), host.Text(Crew + "0/SailorBuyGoldBtn/m_buyGoldLabel"));
		Assert.Equal(LocalTable.text(SailorTable.nickName(2)), host.Text(Crew + "0/m_nameLabel"));
		ChargesWhatItShows(host, Crew + "1/");
		// The upgrade on row 1 is checked before the hire on row 0, and both have to charge what
		// their label showed.
		ChargesWhatItShows(host, Crew + "0/");
		Assert.Equal(2, host.Save.sailorCount);
	}

	[Fact]
	public void BuyingShipsWithGoldAndDiamondsThenSwitchingBack()
	{
		using TestHost host = Play(d => { d.gold = 100000; d.diamond = 100; d.SetMaterialsCount(1, 30); });
		host.Tap("Game/UI/Menu/Btn_Ship");
		Assert.True(host.Shown(Ship + "2/ShipBuyGoldBtn"));
		Assert.True(host.Shown(Ship + "3/ShipLockBtn"));
		host.Tap(Ship + "2/ShipBuyGoldBtn");
		// Ship 2 costs 30000 of the 100000 gold and is put into use at once.
		Assert.Equal(70000, host.Save.gold);
		Assert.Equal(2, host.Save.useShipLevel);
		// The map sails at the new ship's speed (km/h).
		MapUI map = Object.FindObjectOfType<MapUI>();
		double start = map.distance + map.distanceAdd;
		host.Wait(36);
		// At a speed in km/h, 36 s covers speed * 36 / 3600 = speed / 100 km. A speed of 20 gives
		// 0.2, compared to two decimal places.
		Assert.Equal(ShipTable.shipSpeed(2) * 36 / 3600.0, map.distance + map.distanceAdd - start, 2);

		host.Tap(Ship + "3/ShipBuyDiamondBtn");
		// Before OK the diamond purchase has not happened, so the owned level is still 2.
		Assert.Equal(2, host.Save.shipLevel);
		host.Tap(AskOk);
		// Ship 3 costs 60 diamonds (100 to 40).
		Assert.Equal(40, host.Save.diamond);
		Assert.Equal(3, host.Save.useShipLevel);
		Assert.Equal("LV.3", host.Text("Game/UI/Menu/Btn_Ship/m_ShipLabel"));

		// Standby on row 1 switches back to ship 1; ship 3 stays owned, and row 4 now offers the
		// next diamond purchase.
		host.Tap(Ship + "1/ShipStanbyBtn");
		Assert.Equal(1, host.Save.useShipLevel);
		Assert.True(host.Shown(Ship + "1/ShipUseBtn"));
		Assert.True(host.Shown(Ship + "3/ShipStanbyBtn"));
		Assert.True(host.Shown(Ship + "4/ShipBuyDiamondBtn"));
	}

	[Fact]
	public void TheLastMaterialOffersNoExchange()
	{
		using TestHost host = Play(d => d.SetMaterialsCount(15, 1));
		host.Tap("Game/UI/Menu/Btn_Mat");
		// Material 15 is the last of the chain, so its row has no exchange buttons.
		Assert.False(host.Shown(Mat + "15/MatExBtn"));
		Assert.False(host.Shown(Mat + "15/MatAllExBtn"));
	}

	[Fact]
	public void TheGearBadgeLightsOnceAnUpgradeIsAffordable()
	{
		using TestHost host = Play(d => { d.gold = 0; d.SetMaterialsCount(1, 10); });
		// With 0 gold no upgrade is affordable, so the badge stays off until the debug gold
		// arrives.
		Assert.False(host.Shown("Game/UI/Menu/Btn_Gear/ConfirmIcon"));
		host.Tap("Game/UI/Debug/AddGoldTest");
		Assert.True(host.Shown("Game/UI/Menu/Btn_Gear/ConfirmIcon"));
		host.Tap("Game/UI/Menu/Btn_Gear");
		Assert.True(host.Shown(Gear + "1/m_confirmIcon"));
	}

	[Fact]
	public void TheCaptainBadgeFollowsTheBlackPearls()
	{
		using TestHost host = Play(d => d.blackPearl = 20);
		Assert.True(host.Shown("Game/UI/Menu/Btn_Captain/ConfirmIcon"));
		host.Tap("Game/UI/Menu/Btn_Captain");
		// 20 black pearls can afford captain row 3 but not row 1, and only rows that can be
		// afforded light their icon.
		Assert.True(host.Shown(Captain + "3/m_confirmIcon"));
		Assert.False(host.Shown(Captain + "1/m_confirmIcon"));
		host.Tap(Captain + "3/CaptainUpgradeBtn");
		// The upgrade spends the pearls, so the menu badge and the row icon both go off.
		Assert.False(host.Shown("Game/UI/Menu/Btn_Captain/ConfirmIcon"));
		Assert.False(host.Shown(Captain + "3/m_confirmIcon"));
	}
}
