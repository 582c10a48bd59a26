// The crew: captain, sailors, heroes and pets fishing and producing on the ship, and the events
// their catches drive (quest, dolphin fever, golden fish, offline catch).
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its own TestHost, writes the save, calls Veteran, then plays by tapping scene
/// paths and waiting. It checks results through the save, GameManager counts and label texts.
/// </summary>
public class CrewTests
{
	const string HireSailor = "Game/UI/Pages/SailorPage/m_uiScrollView/m_scrollViewGrid/0/SailorBuyGoldBtn";
	const string Ship1 = "Game/UI/Sea/UserShip/Ship1";

	/// <summary>
	/// Adds up the counts of fish indices 1 to 27 (the loop stops before 28), so a species outside
	/// that range never shows in the total.
	/// </summary>
	static int Fish(TestHost host)
	{
		int count = 0;
		for (int idx = 1; idx < 28; ++idx)
			count += host.Game.GetFishNumber(idx);
		return count;
	}

	/// <summary>
	/// Reads material 1 only, so material checks in these tests see only the first material.
	/// </summary>
	static int Materials(TestHost host)
	{
		return host.Game.GetMaterialsNumber(1);
	}

	/// <summary>
	/// The tests take an hour off such stamps by subtracting 3600 * 1000, so they treat this value
	/// as milliseconds.
	/// </summary>
	static long Now()
	{
		return Singleton<TimeManager>.instance.GetOnlineTime();
	}

	/// <summary>
	/// Opens the crew page from the menu, then taps row 0's gold hire button; without enough gold
	/// the hire does not happen.
	/// </summary>
	static void Hire(TestHost host)
	{
		host.Tap("Game/UI/Menu/Btn_Fman");
		host.Tap(HireSailor);
	}

	/// <summary>
	/// Polls once per waited second and stops as soon as the path shows. With seconds at 150 that
	/// is at most 150 one-second waits. It never fails by itself, so each caller asserts Shown
	/// afterwards.
	/// </summary>
	static void WaitUntil(TestHost host, string path, float seconds)
	{
		for (float t = 0; t < seconds && !host.Shown(path); t += 1)
			host.Wait(1);
	}

	[Fact]
	public void CrewFillsTheFishMarketAndTheMaterialStoreAndStopsAtTheLimit()
	{
		using TestHost host = new TestHost();
		// 251 fish and 91 materials start just under the limits of 300 and 100 checked later, so
		// the 52 waited seconds are enough to reach both.
		host.Save.gold = 10000;
		host.Save.SetFishCount(1, 251);
		host.Save.SetMaterialsCount(1, 91);
		host.Veteran();
		Hire(host);
		Assert.Equal("1", host.Text("Game/UI/Menu/Btn_Fman/m_SailorLabel"));

		int fish = Fish(host), materials = Materials(host);
		// Twelve seconds is enough for the crew to add to both counts.
		host.Wait(12);
		Assert.True(Fish(host) > fish);
		Assert.True(Materials(host) > materials);

		// After 40 more seconds both counts must sit exactly at their limits, not above them.
		host.Wait(40);
		Assert.Equal(300, Fish(host));
		Assert.Equal(100, Materials(host));
		Assert.Equal("100%", host.Text("Game/UI/Menu/Btn_Fishsale/m_FishLabel"));
		Assert.Equal("100%", host.Text("Game/UI/Menu/Btn_Mat/m_MatLabel"));
	}

	[Fact]
	public void QuestIsRequestedAcceptedAndDeliveredForGoldThenForTwiceAsMuchAfterAnAd()
	{
		using TestHost host = new TestHost();
		// Fish 1 to 4 get 60 each, so whichever of them the quest asks for is in stock.
		for (int idx = 1; idx < 5; ++idx)
			host.Save.SetFishCount(idx, 60);
		host.Veteran();
		FishsalePage market = Object.FindObjectOfType<FishsalePage>();

		// Runs once with reward 2 through the normal gain button and once with reward 4 through
		// the ad button.
		foreach (float reward in new[] { 2f, 4f })
		{
			host.Tap("Game/UI/Left/QuestBtn");
			Assert.True(host.Shown("Game/UI/Popups/QuestPopup/QuestAcceptBtn"));
			host.Tap("Game/UI/Popups/QuestPopup/QuestAcceptBtn");
			// The quest's fish and quantity are only known once it has been accepted, so they are
			// read here.
			int idx = host.Save.questFishIdx, qty = host.Save.questFishQty;
			Assert.InRange(idx, 1, 4);
			host.Wait(1.5f);
			Assert.True(host.Shown("Game/UI/Left/QuestBtn/m_rewardIcon"));

			host.Tap("Game/UI/Left/QuestBtn");
			long gold = host.Save.gold, price = market.GetCurrentFishPrice(idx);
			int fish = host.Game.GetFishNumber(idx);
			host.Session.Tap(reward == 2f ? "Game/UI/Popups/QuestPopup/QuestGainBtn" : "Game/UI/Popups/QuestPopup/QuestAdGainBtn");
			host.Session.Wait(0.05f);
			// The price is multiplied by the reward and cut to a long before it is multiplied by
			// the quantity. For example, price 10, reward 2 and quantity 5 give 20 * 5 = 100 more
			// gold.
			Assert.Equal(gold + (long)(price * reward) * qty, host.Save.gold);
			Assert.Equal(fish - qty, host.Game.GetFishNumber(idx));
			// A quest fish index of 0 is what the test expects once no quest is open.
			Assert.Equal(0, host.Save.questFishIdx);
			Assert.False(host.Shown("Game/UI/Popups/QuestPopup"));
		}
	}

	[Fact]
	public void DolphinFeverStartsAfterTheCountedCatchesCatchesFasterAndEndsAfter15Seconds()
	{
		using TestHost host = new TestHost().Veteran();
		// Waits up to 150 s for the fever to start; the top bar is hidden while it lasts.
		WaitUntil(host, "Game/UI/Dolphin/m_dolphinGainBox", 150);
		Assert.True(host.Shown("Game/UI/Dolphin/m_dolphinGainBox"));
		Assert.False(host.Shown("Game/UI/Top"));

		// Captain and trial hero bring 2 fish a catch, normally every 5 s each.
		host.Wait(13);
		Assert.True(int.Parse(host.Text("Game/UI/Dolphin/m_dolphinGainBox/m_dolphinGainLabel")) >= 40);
		// WaitUntil polls in 1 s steps, so the fever began at most a second before the 13 s wait.
		// With 2.5 s more, over 15 s have passed and the fever must be over.
		host.Wait(2.5f);
		Assert.False(host.Shown("Game/UI/Dolphin/m_dolphinGainBox"));
		Assert.True(host.Shown("Game/UI/Top"));
		// After the fever the left panel must be back at x = -311.
		Assert.Equal(-311f, host.Find("Game/UI/Left").transform.localPosition.x);
	}

	[Fact]
	public void GoldenFishFillsTheGaugeAndPaysGoldAt1000()
	{
		using TestHost host = new TestHost();
		host.Save.gold = 5000;
		host.Save.SetCaptainLevel(7, 20);
		host.Veteran();
		Hire(host);
		// A weight of 800 sets the gauge close to the 1000 at which it pays; gold is read after
		// the hire so the hire cost is not counted.
		host.Save.goldFishWeight = 800;
		long gold = host.Save.gold;

		WaitUntil(host, "Game/UI/Popups/GoldFishPopup", 600);
		Assert.True(host.Shown("Game/UI/Popups/GoldFishPopup/m_goldBox"));
		// After the payout the weight starts again somewhere between 100 and 300.
		Assert.InRange(host.Save.goldFishWeight, 100, 300);
		long paid = long.Parse(host.Text("Game/UI/Popups/GoldFishPopup/m_goldBox/m_goldLabel"));
		Assert.InRange(paid, 5000, 200000);
		Assert.Equal(gold + paid, host.Save.gold);
		host.Wait(2);
		// Two seconds after the popup, the slider has to show a full gauge.
		Assert.True(host.Find("Game/UI/Popups/GoldFishPopup/m_slider").GetComponent<UISlider>().value >= 1f);
	}

	[Fact]
	public void OwnedPetHarvestsOnATapAndOnItsTimer()
	{
		using TestHost host = new TestHost();
		// Pet 1 is owned at level 10, with its timer data at 2 and storage level 6, so the balloon
		// can appear within the first 2 s.
		host.Save.SetPetData(1, true);
		host.Save.SetPetLevel(1, 10);
		host.Save.SetPetTimeData(1, 2);
		host.Save.storageLevel = 6;
		host.Veteran();
		string balloon = "Game/UI/Sea/PetPosition/PetSeat1/Pet1/m_petBody/CatchBalloon";

		host.Wait(2);
		Assert.True(host.Shown(balloon));
		int materials = Materials(host);
		// A tap harvests 100 of material 1 and hides the balloon.
		host.Tap(balloon + "/m_FishBtn");
		Assert.Equal(materials + 100, Materials(host));
		Assert.False(host.Shown(balloon));

		// Level 10 produces every minute and harvests by itself 5 s after the balloon shows.
		host.Wait(61);
		Assert.True(host.Shown(balloon));
		host.Wait(5.5f);
		// The timer harvest adds another 100, for 200 over both harvests.
		Assert.Equal(materials + 200, Materials(host));
		Assert.False(host.Shown(balloon));
	}

	[Fact]
	public void TrialHeroTakesTheNextBigSeatOnceTheHeroTimerIsAnHourOldAndLeavesForTheShop()
	{
		using TestHost host = new TestHost();
		host.Save.SetHeroData(1, true);
		host.Veteran();
		// The hero stamp is set to now after Veteran, so no hour has passed yet.
		host.Save.adsHeroTime = Now();
		Assert.NotNull(host.Find(Ship1 + "/BigSeat0/Hero1"));
		Assert.False(host.Shown(Ship1 + "/BigSeat0/Hero1/onExperienceBtn"));

		host.Wait(65);
		// With a fresh stamp, a trial hero does not sit down in BigSeat1 within 65 s.
		Assert.Equal(0, host.Find(Ship1 + "/BigSeat1").transform.childCount);

		// The game clock is the machine's: an hour later is the stamp an hour back.
		host.Save.adsHeroTime -= 3600 * 1000L;
		host.Wait(60);
		string button = Ship1 + "/BigSeat1/Hero2/onExperienceBtn";
		Assert.True(host.Shown(button));

		// Tapping the experience button opens the store and takes the hero off the seat.
		host.Tap(button);
		Assert.True(host.Shown("Game/UI/Popups/StoreRoot/StoreB2Root"));
		Assert.Null(host.Find(Ship1 + "/BigSeat1/Hero2"));
		host.Wait(2);
	}

	[Fact]
	public void OfflineCatchButtonAddsTheOfflineShareOfFish()
	{
		using TestHost host = new TestHost().Veteran();
		// The last-seen stamp is put 50 minutes back and saved before Start, so the restarted game
		// reads that absence.
		host.Save.userLastTime = Now() - 50 * 60 * 1000L;
		host.Save.SaveData();
		host.Start();
		host.Wait(1);

		// 50 min away is 28 % of the 300 fish market, spread over the 4 species the net catches.
		Assert.Equal("28%", host.Text("Game/UI/Right/AddFishBtn/m_fishBtnLabel"));
		int fish = Fish(host);
		host.Session.Tap("Game/UI/Right/AddFishBtn");
		// The button adds 22 fish to each of the 4 species, 88 in total.
		Assert.Equal(fish + 4 * 22, Fish(host));
		// The button is gone 1.1 s after the tap.
		host.Wait(1.1f);
		Assert.False(host.Shown("Game/UI/Right/AddFishBtn"));
	}

	[Fact]
	public void CrewFishesAtTheSpeedOfTheStandbyShipItWasMovedTo()
	{
		using TestHost host = new TestHost();
		// Ship level 10 makes ship 10's standby button available on the ship page.
		host.Save.shipLevel = 10;
		host.Veteran();

		int fish = Fish(host);
		host.Wait(20);
		// The catch over 20 s on ship 1 is the baseline that the faster ship must at least double.
		int onShip1 = Fish(host) - fish;
		Assert.True(onShip1 > 0);

		// The ship cell's standby button moves the crew without telling it.
		host.Tap("Game/UI/Menu/Btn_Ship");
		host.Tap("Game/UI/Pages/ShipPage/m_uiScrollView/m_scrollViewGrid/10/ShipStanbyBtn");
		// The captain is now found in BasicSeat3 of Ship10.
		Assert.NotNull(host.Find("Game/UI/Sea/UserShip/Ship10/BasicSeat3/Captain"));
		fish = Fish(host);
		host.Wait(20);
		Assert.True(Fish(host) - fish >= 2 * onShip1);
	}

	[Fact]
	public void PotionsOneAndTwoDoubleTheFishAndTheMaterialsOfACatch()
	{
		using TestHost host = new TestHost();
		host.Save.gold = 5000;
		host.Save.storageLevel = 6;
		host.Veteran();
		Hire(host);

		int fish = Fish(host), materials = Materials(host);
		host.Wait(30);
		int fishGain = Fish(host) - fish, materialsGain = Materials(host) - materials;
		Assert.True(fishGain > 0 && materialsGain > 0);

		// Potions 1 and 2 are set to 600 each, so both stay active for the second 30 s window.
		host.Save.SetPotionTimeData(1, 600);
		host.Save.SetPotionTimeData(2, 600);
		fish = Fish(host);
		materials = Materials(host);
		host.Wait(30);
		// The assert accepts 1.5 times the baseline gain rather than exactly double.
		Assert.True(Fish(host) - fish >= 1.5f * fishGain);
		Assert.True(Materials(host) - materials >= 1.5f * materialsGain);
	}
}
