// The shop's pages, diamond purchases, store purchases with the unpaid billing stand-in, ad rewards,
// potions and the daily reward, played through the host's Game scene.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : IDisposable
{
	/// <summary>
	/// Page paths are built by appending to this prefix, so it keeps its trailing slash; Daily
	/// works the same way.
	/// </summary>
	const string Store = "Game/UI/Popups/StoreRoot/";
	const string Daily = "Game/UI/Popups/DailyRewardPopup/";
	/// <summary>
	/// One hour in milliseconds (3,600,000), the unit that dailyRewardTime and GetOnlineTime use in
	/// these tests.
	/// </summary>
	const long Hour = 60 * 60 * 1000;

	/// <summary>
	/// xUnit creates a new ShopTests for each test, so each test starts its own host on a fresh
	/// data folder.
	/// </summary>
	readonly TestHost m_host = new TestHost();

	// The shop leaves the billing and ad events when it closes; an open one would hear the next test's.
	public void Dispose()
	{
		// The shop is closed while the host still runs, because m_host.Dispose resets the engine.
		if (m_host.Shown("Game/UI/Popups/StoreRoot"))
			m_host.Tap(Store + "ShopClose");
		m_host.Dispose();
	}

	UserSaveData Save => m_host.Save;
	string Text(string path) => m_host.Text(path);
	bool Active(string path) => m_host.Shown(path);
	bool Enabled(string path) => m_host.Find(path).GetComponent<UIButton>().isEnabled;
	string Msg => Text("Game/UI/Popups/MsgPopup/m_textLabel");
	/// <summary>
	/// Reads a private int field of GameManager by reflection. If the field name does not exist,
	/// GetField returns null and the call throws.
	/// </summary>
	int Limit(string field) => (int)typeof(GameManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_host.Game);

	[Fact]
	public void EachShopButtonOpensItsTab()
	{
		string[] buttons = { "Right/ShopBtn", "Right/HeroShopBtn", "Right/PetShopBtn", "Left/PotionBtn", "Top/GoldShopBtn", "Top/DiaShopBtn" };
		string[] rows = { "m_nameLabel: All heroes + 500 diamonds", "m_nameLabel: Sha", "m_nameLabel: Mim",
			"m_nameLabel: Fishing potion", "m_priceLabel: 10", "m_diamondLabel: 100 diamonds" };
		// buttons[i] pairs with rows[i], and button i opens page i + 1. For example, i = 3
		// (PotionBtn) must show StoreB4Root and no other page.
		for (int i = 0; i < 6; i++)
		{
			m_host.Tap("Game/UI/" + buttons[i]);
			for (int page = 1; page <= 6; page++)
				Assert.Equal(page == i + 1, Active(Store + "StoreB" + page + "Root"));
			Assert.Contains(rows[i], m_host.Screen(Store + "StoreB" + (i + 1) + "Root"));
			m_host.Tap(Store + "ShopClose");
		}
	}

	[Fact]
	public void DiamondsBuyAHeroAPetItsUpgradeAPotionAndGold()
	{
		string hero = Store + "StoreB2Root/m_scrollViewGrid/#0/m_buyBtn";
		string pet = Store + "StoreB3Root/m_scrollViewGrid/#0/m_buyBtn";
		m_host.Tap("Game/UI/Right/HeroShopBtn");
		m_host.Tap(hero);
		Assert.Equal("Not enough diamonds.", Msg);
		Assert.False(Save.GetHeroData(1));
		m_host.Tap("Game/UI/Popups/MsgPopup/CloseBtn");

		// The debug button adds diamonds. The balance is read after it, so the test does not
		// depend on how many it adds.
		m_host.Tap("Game/UI/Debug/AddJemTest");
		int diamonds = Save.diamond;
		long gold = Save.gold;
		m_host.Tap(hero);
		m_host.Tap(Store + "B3_Btn");
		// The first tap buys pet 1, and the second raises it to level 2, as the later assertion
		// checks.
		m_host.Tap(pet);
		m_host.Tap(pet);
		m_host.Tap(Store + "B4_Btn");
		m_host.Tap(Store + "StoreB4Root/m_scrollViewGrid/#0/m_buyBtn");
		m_host.Tap(Store + "B5_Btn");
		m_host.Tap(Store + "StoreB5Root/m_scrollViewGrid/#0/m_buyBtn");

		// Only the message from the last purchase, the gold, is still on screen.
		Assert.Equal("Purchase complete.", Msg);
		Assert.True(Save.GetHeroData(1));
		Assert.False(Active(hero));
		Assert.Equal(2, Save.GetPetLevel(1));
		Assert.Equal(1, Save.GetPotionData(1));
		Assert.Equal(gold + 100000, Save.gold);
		// The five costs follow the five taps in order: hero 200, pet 300, upgrade 100, potion 3,
		// gold 10.
		Assert.Equal(diamonds - 200 - 300 - 100 - 3 - 10, Save.diamond);
	}

	[Fact]
	public void UnpaidStorePurchaseFailsAndTheLoadingGoes()
	{
		m_host.Tap("Game/UI/Top/DiaShopBtn");
		int diamonds = Save.diamond;
		// Session.Tap skips the host's 0.1 s wait, so the loading overlay can still be seen before
		// the purchase resolves.
		m_host.Session.Tap(Store + "StoreB6Root/StoreB6Cell1/m_buyBtn");
		Assert.True(Active("Game/UI/GameLoading"));
		m_host.Wait(0.1f);
		Assert.False(Active("Game/UI/GameLoading"));
		Assert.Equal("The purchase failed.", Msg);
		Assert.Equal(diamonds, Save.diamond);
	}

	[Fact]
	public void PaidSalePackageIsValidatedByTheReceiptServerAndGivesEveryHeroAndPet()
	{
		// A static flag that outlives the test, so finally sets it back for later tests.
		AndroidInAppPurchaseManager.testPays = true;
		try
		{
			m_host.Wait(1.5f);
			m_host.Tap("Game/UI/Right/BuyPackage");
			Assert.True(Active(Store + "StoreB1Root"));
			int diamonds = Save.diamond;
			m_host.Tap(Store + "StoreB1Root/BuyPackage");
			m_host.Wait(0.2f);

			Assert.False(Active("Game/UI/GameLoading"));
			// The expected amount comes from stock row 17 rather than a literal.
			Assert.Equal(diamonds + StockTable.diaAmount(StockTable.key(17)), Save.diamond);
			for (int hero = 1; hero <= 5; hero++)
				Assert.True(Save.GetHeroData(hero));
			for (int pet = 1; pet <= 4; pet++)
				Assert.Equal(1, Save.GetPetLevel(pet));
		}
		finally
		{
			AndroidInAppPurchaseManager.testPays = false;
		}
	}

	[Fact]
	public void RestorePurchasesShowsTheRecovery()
	{
		m_host.Tap("Game/UI/Right/ShopBtn");
		m_host.Session.Tap(Store + "RestorePurchase");
		Assert.True(Active("Game/UI/GameLoading"));
		m_host.Wait(0.1f);
		Assert.False(Active("Game/UI/GameLoading"));
		Assert.Equal("Your earlier purchases have been restored.", Msg);
	}

	[Fact]
	public void UsedPotionRunsInThePotionBarAndPotion4TriplesStorage()
	{
		string row = Store + "StoreB4Root/m_scrollViewGrid/#3/";
		m_host.Tap("Game/UI/Debug/AddJemTest");
		m_host.Tap("Game/UI/Left/PotionBtn");
		m_host.Tap(row + "m_buyBtn");
		// The limits are read after buying but before use, so they are the baseline without the
		// potion.
		int fishLimit = Limit("m_fishLimit"), matLimit = Limit("m_matLimit");
		m_host.Tap(row + "m_useBtn");
		Assert.Equal(0, Save.GetPotionData(4));
		// 180 minutes in seconds, 10,800.
		Assert.Equal(180 * 60, Save.GetPotionTimeData(4));
		Assert.False(Enabled(row + "m_useBtn"));

		m_host.Wait(2);
		m_host.Tap("Game/UI/GamePotion/Potion4Btn");
		// After the 2 s wait, the remaining time should read 179:5x. The pattern accepts 179:50 to
		// 179:59.
		Assert.Matches(@"^Storage x3 for 180 min\r\n179:5\d$", Text("Game/UI/GamePotion/m_tooltipLabel"));
		Assert.Equal(3 * fishLimit, Limit("m_fishLimit"));
		Assert.Equal(3 * matLimit, Limit("m_matLimit"));

		// Potion 4 runs out while the game is closed: the limits are back on the next start.
		Save.userLastTime = Singleton<TimeManager>.instance.GetOnlineTime() - 181 * 60 * 1000L;
		Save.SaveData();
		m_host.Start();
		m_host.Wait(1);
		Assert.Equal(fishLimit, Limit("m_fishLimit"));
		Assert.Equal(matLimit, Limit("m_matLimit"));
	}

	[Fact]
	public void AdsGiveATrialHeroAndAFreePotion()
	{
		m_host.Wait(12);
		Assert.True(Active("Game/UI/Left/PotionBtn/m_potionIcon"));
		long start = Singleton<TimeManager>.instance.GetOnlineTime();

		m_host.Tap("Game/UI/Right/HeroShopBtn");
		m_host.Tap(Store + "StoreB2Root/AdBtn");
		// The ad time is stamped between the start of the test and now.
		Assert.InRange(Save.adsHeroTime, start, Singleton<TimeManager>.instance.GetOnlineTime());
		Assert.True(m_host.Find("Game/UI/Sea/UserShip/Ship1/BigSeat0").GetComponentInChildren<BigHero>().m_Experience);

		m_host.Tap(Store + "B4_Btn");
		m_host.Tap(Store + "StoreB4Root/AdBtn");
		// Which potion the ad gives is not fixed, so only the total across potions 1 to 4 is
		// checked.
		Assert.Equal(1, Save.GetPotionData(1) + Save.GetPotionData(2) + Save.GetPotionData(3) + Save.GetPotionData(4));
		Assert.True(Save.adsPotionTime >= start);
		Assert.False(Active("Game/UI/Left/PotionBtn/m_potionIcon"));
		// After the ad, a cooldown of just under three hours is shown.
		Assert.StartsWith("02:59:", Text(Store + "StoreB4Root/AdBtn/m_adLabel"));
	}

	[Fact]
	public void DailyRewardIsClaimedOnceIn24Hours()
	{
		m_host.Wait(12);
		Assert.True(Active("Game/UI/Left/DailyBtn/m_dailyIcon"));
		m_host.Tap("Game/UI/Left/DailyBtn");
		Assert.Equal("10,000 gold", Text(Daily + "m_rewardLabel"));
		long gold = Save.gold;
		m_host.Tap(Daily + "ClaimBtn");
		Assert.Equal(gold + 10000, Save.gold);
		Assert.Equal(1, Save.dailyRewardCount);
		Assert.False(Active("Game/UI/Left/DailyBtn/m_dailyIcon"));
		Assert.Equal("5 diamonds", Text(Daily + "m_rewardLabel"));

		// 23 hours back leaves one hour of the 24, which the label shows as 00:59:xx after the 1 s
		// wait.
		Save.dailyRewardTime -= 23 * Hour;
		m_host.Wait(1);
		Assert.StartsWith("Next reward in 00:59:", Text(Daily + "m_timeLabel"));
		// The host's Tap throws when the claim button cannot be tapped.
		Assert.Throws<InvalidOperationException>(() => m_host.Tap(Daily + "ClaimBtn"));

		// 24 hours back in total, so the claim opens and pays the second day's 5 diamonds.
		Save.dailyRewardTime -= 1 * Hour;
		m_host.Wait(1);
		int diamonds = Save.diamond;
		m_host.Tap(Daily + "ClaimBtn");
		Assert.Equal(diamonds + 5, Save.diamond);
		Assert.Equal(2, Save.dailyRewardCount);
	}

	[Fact]
	public void PotionWhoseTimeRanBelowZeroGivesItsFullTime()
	{
		// Offline time can leave a potion's time below zero (GameManager.Init).
		Save.SetPotionData(1, 1);
		// -300 s stands for a potion that ran out five minutes ago.
		Save.SetPotionTimeData(1, -300);
		m_host.Tap("Game/UI/Left/PotionBtn");
		m_host.Tap(Store + "StoreB4Root/m_scrollViewGrid/#0/m_useBtn");
		// Use restarts the potion at its full 30 minutes (1,800 s), not at -300 + 1,800.
		Assert.Equal(30 * 60, Save.GetPotionTimeData(1));
	}

	[Fact]
	public void PetAtMaxLevelHasNoUpgrade()
	{
		Save.SetPetData(2, true);
		Save.SetPetLevel(2, (int)Pet.Level.MAX);
		m_host.Tap("Game/UI/Right/PetShopBtn");
		Assert.False(Active(Store + "StoreB3Root/m_scrollViewGrid/#1/m_buyBtn"));
		Assert.Equal("MAX", Text(Store + "StoreB3Root/m_scrollViewGrid/#1/m_maxLabel"));
	}

	[Fact]
	public void DailyRewardDaysRunRoundAfterTheLast()
	{
		// A count of 7, past the last day, wraps round so the popup offers day 1 and its 10,000
		// gold again.
		Save.dailyRewardCount = 7;
		m_host.Tap("Game/UI/Left/DailyBtn");
		Assert.Equal("Day 1", Text(Daily + "m_dayLabel"));
		Assert.Equal("10,000 gold", Text(Daily + "m_rewardLabel"));
	}
}
