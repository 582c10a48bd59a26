/*
 * Drives the main game scene as a singleton: it holds the fish and material storage counts, spends
 * and grants gold, diamonds and black pearls, places the ship with its crew, heroes and pets, and
 * routes the menu, shop and popup buttons. Start picks a localized document and shows the loading
 * overlay. onLoadEnd then sets m_tableLoadEnd, and the next one-second block in FixedUpdate calls
 * Init once; m_initEnd lets the rest of every later block run. Each later block refreshes labels
 * and badges, handles port arrival and runs the hero, pet, potion, daily reward and monster
 * timers. Storage lives in m_fishList and m_materialsList and is copied into userSaveData by
 * SaveStorageData, while the ChangeUser* methods change the saved balance at once and start
 * coroutines that count the shown values up to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Other scripts reach this object through Singleton&lt;GameManager&gt;.instance, and several
/// methods here read userSaveData through that same instance rather than through this. The
/// serialized fields at the end of the class are assigned in the scene, and most methods assume
/// they are set.
/// </summary>
public class GameManager : Singleton<GameManager> {

	/// <summary>
	/// Runs before Start. It caps rendering at the given frame rate and keeps the device display
	/// from dimming while the scene runs.
	/// </summary>
	void Awake() {
		Application.targetFrameRate = 39;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	// Use this for initialization
	void Start () {

		// PlayBGM reads the weather and theme from m_mapUI, so that reference must already be
		// assigned in the scene when Start runs.
		PlayBGM();

        Singleton<IGAWorksManager>.instance.FirstTimeExperience("Enter_GameScene");



		// The loading overlay stays up until the first one-second block after Init has finished;
		// that block hides it.
		if ( !m_loadingObj.activeSelf)
			NGUITools.SetActive( m_loadingObj, true);

		// Adds one localized document prefab from m_DocsLocalObj under m_DocsRoot, so the array
		// needs at least ten entries. Korean, English, both Chinese variants, Russian and the
		// default branch set m_storyOff to false. Japanese, French, Spanish, German and Italian
		// leave it at its initial value of true.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			Debug.Log("SystemLanguage.Korean");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[0] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		case SystemLanguage.English:
			Debug.Log("SystemLanguage.English");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[1] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		case SystemLanguage.Japanese:
			Debug.Log("SystemLanguage.Japanese");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[2] );
			m_DocsRoot.SetActive( true );
			break;
		case SystemLanguage.French:
			Debug.Log("SystemLanguage.French");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[3] );
			m_DocsRoot.SetActive( true );
			break;
		case SystemLanguage.Spanish:
			Debug.Log("SystemLanguage.Spanish");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[4] );
			m_DocsRoot.SetActive( true );
			break;
		case SystemLanguage.German:
			Debug.Log("SystemLanguage.German");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[5] );
			m_DocsRoot.SetActive( true );
			break;
		case SystemLanguage.Italian:
			Debug.Log("SystemLanguage.Italian");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[6] );
			m_DocsRoot.SetActive( true );
			break;
		// Plain Chinese and Simplified Chinese share one case and both use the prefab at index 7.
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			Debug.Log("SystemLanguage.ChineseSimplified");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[7] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		case SystemLanguage.ChineseTraditional:
			Debug.Log("SystemLanguage.ChineseTraditional");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[8] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		case SystemLanguage.Russian:
			Debug.Log("SystemLanguage.Russian");
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[9] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		// Any other language uses the English prefab at index 1 and logs the language it actually
		// got.
		default:
			Debug.Log("SystemLanguage.default");
			Debug.Log("Application.systemLanguage = " + Application.systemLanguage);
			NGUITools.AddChild( m_DocsRoot, m_DocsLocalObj[1] );
			m_DocsRoot.SetActive( true );
			m_storyOff = false;
			break;
		}

        // The discard only reads Singleton<TimeManager>.instance, so that singleton is reached
        // during Start, before the tick and Init query it for online time.
        _ = Singleton<TimeManager>.instance;
    }

	/// <summary>
	/// Losing focus only sets m_gamePauseOn. On regaining focus the pause panel is shown and paused
	/// only if that flag is set and no setup menu, shop or achievement popup is open. Nothing in
	/// this class resets the flag to false, so once set it applies to every later return to the
	/// foreground.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		
		if( focusStatus )
		{
			Debug.Log("Game go to Foreground");
			if( m_gamePauseOn
			   && !m_PopupMenu.gameObject.activeSelf
			   && !m_uiShopObj.activeSelf
			   && !m_AchievementPopup.gameObject.activeSelf )
			{
				if( !m_gamePause.gameObject.activeSelf )
					NGUITools.SetActive( m_gamePause.gameObject, true );

				m_gamePause.Pause();
			}

		}
		else
		{
			Debug.Log("Game go to Background");
			m_gamePauseOn = true;
		}

	}

	/// <summary>
	/// Resumes through m_gamePause.Play, but only while the pause panel is active; otherwise it
	/// does nothing.
	/// </summary>
	public void GamePauseOff() {
		if( m_gamePause.gameObject.activeSelf )
			m_gamePause.Play();
	}

	/// <summary>
	/// Escape also carries the Android back button in Unity, and PopupManager.BackProcess decides
	/// what closes. Home only sets the pause flag that OnApplicationFocus checks later.
	/// </summary>
	void Update() {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Singleton<PopupManager>.instance.BackProcess();
		}


		if (Input.GetKeyDown(KeyCode.Home))
		{
			m_gamePauseOn = true;
		}

		// Counts rendered frames. The one-second block in FixedUpdate prints this count and resets
		// it, so the label shows frames per block.
		++m_fpsCount;
	}

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so both totals grow by fixed
	/// steps rather than by rendered frames.
	/// </summary>
	void FixedUpdate() {
		m_deltaTime += Time.deltaTime;
		// Play time is kept in milliseconds. For example, a fixed step of 0.02 s adds 20 to
		// userPlayTime.
		userSaveData.userPlayTime += (long)(Time.deltaTime * 1000);

		// The block runs once m_deltaTime reaches one second. m_deltaTime is reset only at the end
		// of the block, and the early return before Init skips that reset, so until Init runs the
		// block is entered again on every fixed step.
		if(m_deltaTime >= 1)
		{
			m_fpsLabel.text = string.Format("{0}fps", m_fpsCount.ToString());
			m_fpsCount = 0;

			// Init waits for m_tableLoadEnd, which onLoadEnd sets after the tables load. Until
			// Init completes, the rest of the block is skipped.
			if( !m_initEnd )
			{

				if ( m_tableLoadEnd )
					Init();

				return;
			}

			// Hides the loading overlay on the first block after Init.
			if (!m_loadingEnd
				&& m_loadingObj.activeSelf)
				NGUITools.SetActive( m_loadingObj, false);

			// Each page raises its m_bStart flag to ask for a one-time refresh. Clearing the flag
			// here uses up that request, so the labels are rebuilt only once per request.
			if (m_menuRoot.m_bStart)
			{
				m_menuRoot.m_bStart = false;
				UpdateCaptainLabel();
				UpdateShipLevelLabel();
				UpdateSailorCountLabel();
			}

			if (m_fishsalePage.m_bStart)
			{
				m_fishsalePage.m_bStart = false;
				m_fishsalePage.FishPriceAllUpdate();
				FishQuestIcon();
			}

			if (m_materialsPage.m_bStart)
			{
				m_materialsPage.m_bStart = false;
				m_materialsPage.MatNumberAllUpdate();
			}


			// The shown balances trail the saved ones. When they differ, the matching coroutine is
			// started to count toward the saved value.
			if (m_displayGold != userSaveData.gold)
				StartCoroutine("DisplayGoldUpdate");

			if (m_displayDiamond != userSaveData.diamond)
				StartCoroutine("DisplayDiamondUpdate");

			if (m_displayBlackPearl != userSaveData.blackPearl)
				StartCoroutine("DisplayBlackPearlUpdate");

			// m_potion4_on remembers the state from the last block, so CheckStorageLimit runs only
			// when potion 4 starts or ends. For example, a fish limit of 1000 becomes 3000 while
			// the potion has time left, and returns to 1000 on the block after it runs out.
			if (Singleton<GameManager>.instance.userSaveData.GetPotionTimeData(4) > 0)
			{
				if ( !m_potion4_on )
				{
					CheckStorageLimit();
					m_potion4_on = true;
				}
			}
			else
			{
				if ( m_potion4_on )
				{
					CheckStorageLimit();
					m_potion4_on = false;
				}
			}


			// The storage percentages and badges are refreshed every block, and the map distance
			// is copied into the save data so a later SaveData stores the current position.
			UpdateMenuLabel ();
			userSaveData.distance = m_mapUI.distance;

			// MonsterEventSignal sets the timer to 8, and each block subtracts its elapsed time.
			// With exactly 1.0 s per block the value reaches 0 after eight blocks and goes below
			// zero on the ninth, which hides the alert and stops its looping sound. Any time over
			// one second per block brings that forward.
			if (m_monsterEventTime > 0)
			{
				m_monsterEventTime -= m_deltaTime;
				if (m_monsterEventTime < 0)
				{
					if (m_monsterEventObj.activeSelf)
						NGUITools.SetActive(m_monsterEventObj, false);

					Singleton<SoundManager>.instance.StopLoopSFX("MONSTER_ALERT");
				}
			}

			// A port arrival reported by the map is handled only while neither the battle nor the
			// port UI is open. Opening m_uiPort below keeps later blocks from handling the same
			// arrival again while that screen stays open.
			if (m_mapUI.m_portArrival)
			{
				if (!m_uiBattle.activeSelf
					&& !m_uiPort.activeSelf)
				{
					// The ticket is granted before Create, so the port screen receives the new
					// count. Ports above 50 grant nothing and do not advance targetPort.
					if (userSaveData.targetPort <= 50)
					{
						++userSaveData.ticket;
					}
					
					NGUITools.SetActive(m_uiPort, true);
					// Create receives the port's stored value from before the SetPortData call
					// below, so the port screen sees the state from before this visit.
					m_uiPortIn.Create(userSaveData.targetPort, userSaveData.ticket, userSaveData.GetPortData(userSaveData.targetPort));
					userSaveData.distance = m_mapUI.distance;
					userSaveData.SetPortData(userSaveData.targetPort, 1);
					if (userSaveData.targetPort <= 50)
					{
						// The record port only moves up. Reaching port 50 unlocks the Google Play
						// achievement at table index 18, but only while connected.
						if (userSaveData.targetPort > userSaveData.record_port)
						{
							userSaveData.record_port = userSaveData.targetPort;
							if (userSaveData.record_port == 50
								&& GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
								SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(18));
						}

						// Advancing targetPort after the record is updated means the next NextPort
						// or RunMap call heads to the following port.
						++userSaveData.targetPort;
					}
					
					userSaveData.SaveData();
				}
			}

			// The last online time is written every block. Init compares it with the current
			// online time at the next launch to work out time spent offline.
			userSaveData.userLastTime = Singleton<TimeManager>.instance.GetOnlineTime();

			// While fewer than five heroes are aboard, about every 60 blocks the one-hour cooldown
			// (3,600,000 ms) since adsHeroTime is checked. For example, 30 minutes elapsed leaves
			// 1800 s and nothing happens; 61 minutes gives -60, and AddHero places hero heroCount
			// + 1 in mode 2.
			int heroCount = userSaveData.GetHeroCount();
			if (heroCount < 5)
			{
				m_bigHeroTime += m_deltaTime;
				if (m_bigHeroTime > 60)
				{
					// The cooldown is checked only when TimeManager.GetTimeState returns true. The
					// timer is reset either way, so a failed check waits another 60 blocks.
					if( Singleton<TimeManager>.instance.GetTimeState() )
					{
						long nGap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.adsHeroTime;
						int nLeftTime = (int)((1 * 60 * 60 * 1000 - nGap) / 1000);
						if( nLeftTime <= 0 )
							AddHero(heroCount + 1, 2);
					}
					
					m_bigHeroTime = 0;
				}
			}


			// Counted in one-second blocks, so 60 * 30 is about 30 minutes. PetShopBtn clears
			// m_randomPet so another random pet can appear later.
			++m_randomPetTime;
			// RandomPet sets m_randomPet only when it actually places a pet. The timer is reset
			// after every attempt, so a failed attempt waits another full interval.
			if (m_randomPetTime > (60 * 30)
				&& !m_randomPet )
			{
				RandomPet();
				m_randomPetTime = 0;
			}



			// m_potionTime starts at 50, so the first check happens around the eleventh block
			// instead of waiting the full sixty.
			m_potionTime += m_deltaTime;
			if (m_potionTime > 60)
			{
				if( Singleton<TimeManager>.instance.GetTimeState() )
				{
					// 포션 타입
					long nGap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.adsPotionTime;
					// The potion cooldown is three hours (10,800,000 ms), and the result is in
					// seconds. The icon appears only once it is negative, that is, strictly more
					// than three hours after adsPotionTime.
					int nLeftTime = (int)((3 * 60 * 60 * 1000 - nGap) / 1000);

					if( nLeftTime < 0 )
					{
						if( !m_potionIcon.activeSelf )
						{
							NGUITools.SetActive( m_potionIcon, true );
							// The icon is reset to a fixed spot before the jump so the bounce is
							// anchored there. DOComplete returns how many tweens it completed, so
							// a new looping jump (-1 loops) starts only when none were running.
							m_potionIcon.transform.localPosition = new Vector3(20.2f, 20.8f);

							if( m_potionIcon.transform.DOComplete() == 0 )
								m_potionIcon.transform.DOLocalJump(m_potionIcon.transform.localPosition, 10f, 1, 0.5f).SetLoops(-1);
						}
					}

					// 보상 타입
					long nDailyGap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.dailyRewardTime;
					// The daily reward uses the same pattern with a 24-hour window (86,400,000 ms)
					// since dailyRewardTime.
					nLeftTime = (int)((24 * 60 * 60 * 1000 - nDailyGap) / 1000);

					if( nLeftTime < 0 )
					{
						if( !m_dailyIcon.activeSelf )
						{
							NGUITools.SetActive( m_dailyIcon, true );
							m_dailyIcon.transform.localPosition = new Vector3(20.2f, 20.8f);
							
							if( m_dailyIcon.transform.DOComplete() == 0 )
								m_dailyIcon.transform.DOLocalJump(m_dailyIcon.transform.localPosition, 10f, 1, 0.5f).SetLoops(-1);
						}
					}

				}
			
				m_potionTime = 0;
			}



            // The ship badge is checked every block because gold and materials change all the
            // time, not only when buttons are pressed.
            CheckConfirmIcon(ConfirmIndex.SHIP);

            m_deltaTime = 0;
		}
	}

	/// <summary>
	/// Called when the tables finish loading. The counts and file lists, including any failed
	/// files, are ignored; only the flag the tick waits for is set.
	/// </summary>
	public void onLoadEnd(int totalCount, ArrayList successFiles, ArrayList failFiles)
	{
		Debug.Log("onLoadEnd()");
		m_tableLoadEnd = true;
	}

	/// <summary>
	/// One-time setup after tables load. All pages are activated first so their components
	/// initialize, then moved off screen by DeactivateAllPages. The order of the steps below matters:
	/// storage, then ship and crew, then map, then offline credit.
	/// </summary>
	private void Init() {

		// Each page object is turned on so its components initialize before Init uses them.
		// DeactivateAllPages later moves them off screen instead of disabling them, except the
		// ship page.
		if (!m_captianPageObj.activeSelf)
			NGUITools.SetActive(m_captianPageObj, true);

		if (!m_shipPageObj.activeSelf)
			NGUITools.SetActive(m_shipPageObj, true);

		if (!m_sailorPageObj.activeSelf)
			NGUITools.SetActive(m_sailorPageObj, true);

		if (!m_goodsPageObj.activeSelf)
			NGUITools.SetActive(m_goodsPageObj, true);

		if (!m_fishsalePageObj.activeSelf)
			NGUITools.SetActive(m_fishsalePageObj, true);

		if (!m_materialsPageObj.activeSelf)
			NGUITools.SetActive(m_materialsPageObj, true);
		
		// Limits are computed before the counts, from the loaded userSaveData, so the menu
		// percentages have a nonzero limit to divide by.
		InitStorageData();
		// The creators are cached first because AddShip and InitSailor use them right below.
		m_shipCreator = Singleton<ShipCreator>.instance;
		m_sailorCreator = Singleton<SailorCreator>.instance;
		m_heroCreator = Singleton<HeroCreator>.instance;
		m_petCreator = Singleton<PetCreator>.instance;

		// These labels show the m_display* values, which start at 0. The real balances appear when
		// the tick starts the count-up coroutines.
		UpdateUserGold();
		UpdateUserDiamond();
		UpdateUserBlackPearl();

		// With no ship under userShip, AddShip creates the ship for the saved level and InitSailor
		// fills it from the save data.
		AddShip(userShip, userSaveData.useShipLevel);

		// The children of these containers become rotating pools for AddGoods and
		// AddCatchFishEffect. Queue.Dequeue throws on an empty queue, so each container needs
		// children before those methods are called.
		if(m_catchFishMain)
		{
			for (int idx = 0; idx < m_catchFishMain.transform.childCount; ++idx)
			{
				GameObject cellObj = m_catchFishMain.transform.GetChild(idx).gameObject;
				m_catchFishQueue.Enqueue(cellObj);
			}
		}

		if(m_catchFishEffect)
		{
			for (int idx = 0; idx < m_catchFishEffect.transform.childCount; ++idx)
			{
				GameObject cellObj = m_catchFishEffect.transform.GetChild(idx).gameObject;
				m_catchFishEffectQueue.Enqueue(cellObj);
			}
		}

		DeactivateAllPages();
		// The fish-sale page is the starting page and is placed at the on-screen position (0,
		// -365) that every visible page uses.
		m_fishsalePageObj.transform.localPosition = new Vector3(0, -365, 0);
		m_currentPage = GameConfig.UiPage.Fishsale;
		

        // Checks the black-pearl captain badge and the ship badge against the loaded balances.
        CheckConfirmIcon(3);
        CheckConfirmIcon(ConfirmIndex.SHIP);


        // The map starts from the saved ship, target port and distance. This must happen before
        // GoBoat below adds the offline travel.
        m_mapUI.RunMap(userSaveData.useShipLevel, userSaveData.targetPort, userSaveData.distance);

		m_monsterEvent = Singleton<MonsterEvent>.instance;
		m_monsterEvent.InitEvent();

		m_questManager.InitQuest();

		m_Jail.Init();

		// The existing comment gives the threshold in minutes; in the save it is 300,000 ms of
		// play time.
		if( userSaveData.userPlayTime > (1000 * 60 * 5) ) // 5분
		{
            Singleton<IGAWorksManager>.instance.ShowPopup("start_ads");
		}

		// Whole hours of play. For example, 9,000,000 ms gives 9000 s, then 150 minutes, then 2,
		// so the key is user_play_time_2.
		int nPlayTimeHour = (int)((userSaveData.userPlayTime / 1000) / 60 / 60);
		Debug.Log( "nPlayTimeHour = " + nPlayTimeHour);
		if( nPlayTimeHour > 0 )
		{
            Singleton<IGAWorksManager>.instance.Retention(string.Format("user_play_time_{0}", nPlayTimeHour));
		}

        Singleton<IGAWorksManager>.instance.Retention(string.Format("user_pay_money_{0}", userSaveData.purchasedMoney));


		if( Singleton<TimeManager>.instance.GetTimeState() )
		{
			if( userSaveData.userLastTime > 0
				&& userSaveData.userLastTime < Singleton<TimeManager>.instance.GetOnlineTime() )
			{
				// The time away is converted to whole seconds. For example, 900 s away takes a
				// potion with 600 s left down to -300, which every later > 0 check treats as
				// expired.
				long offlineTick = Singleton<TimeManager>.instance.GetOnlineTime() - userSaveData.userLastTime;
				int offlineTime = (int)(offlineTick / 1000);
				
				// 포션타임 계산
				for( int i = 1; i < 5; ++i  )
				{
					if( Singleton<GameManager>.instance.userSaveData.GetPotionTimeData( i ) > 0 )
						Singleton<GameManager>.instance.userSaveData.SetPotionTimeData( i, (Singleton<GameManager>.instance.userSaveData.GetPotionTimeData( i ) - offlineTime) );
				}
				// The limits were set before this; potion 4 may have run out while away.
				CheckStorageLimit();

				// The boat is advanced on the map by the offline seconds, after RunMap has
				// restored its saved position.
				m_mapUI.GoBoat(offlineTime);

				// Takes child 0 of each owned pet's seat, so the pet objects must already sit
				// under m_petPosition.PetSeat when this runs.
				for (int i = 1; i < 5; ++i) {
					if (userSaveData.GetPetData(i)) {
						GameObject petObj = m_petPosition.PetSeat [i - 1].transform.GetChild (0).gameObject;
						Pet pet = petObj.GetComponent<Pet> ();
						pet.TimeCalculations (offlineTime);
					}
				}

				userSaveData.packageSaleTime -= offlineTime;

				// Offline minutes are capped at 180 and multiplied by 0.56 to get a catch
				// percentage. For example, 100 minutes gives 56, and five hours is capped at 180
				// for 100.8. The quest's m_fishPercent is only raised, never lowered.
				int fishGainTime = offlineTime / 60;
				if (fishGainTime > 0)
				{
					if (fishGainTime > (60 * 3))
						fishGainTime = 60 * 3;

					float addPercent = fishGainTime * (0.56f);
					Debug.Log(string.Format("time = {0}, fish percent = {1}", fishGainTime, addPercent));

					if (addPercent > m_questManager.m_fishPercent)
						m_questManager.m_fishPercent = addPercent;
				}


				// Saves the adjusted potions, sale timer and map state so the offline credit is
				// not applied twice.
				userSaveData.SaveData();
			}
		}
					
		// The prologue is shown once, and the flag is saved right away so the next launch skips
		// it.
		if( !userSaveData.prologue)
		{
			NGUITools.SetActive( m_prologue, true );
			userSaveData.prologue = true;
			userSaveData.SaveData();
		}

		// A player who has not reached step 11 restarts the tutorial from step 0. Only after the
		// tutorial is done does a launch open the daily reward popup once 24 hours have passed
		// since dailyRewardTime.
		if( userSaveData.tutoSetp < 11 )
		{
			userSaveData.tutoSetp = 0;
			NGUITools.SetActive( m_tutoManager.gameObject, true );
			m_tutoManager.MsgSet();
		}
		else
		{
			if( Singleton<TimeManager>.instance.GetTimeState() )
			{
				long nGap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.dailyRewardTime;
				int nLeftTime = (int)((24 * 60 * 60 * 1000 - nGap) / 1000);
				if( nLeftTime < 0 )
				{
					if( !m_dailyRewardPopup.gameObject.activeSelf )
					{
						NGUITools.SetActive( m_dailyRewardPopup.gameObject, true );
						m_dailyRewardPopup.Open();
					}
				}
			}


		}


		// Set last. The tick calls Init again on each fixed step until this line is reached.
		m_initEnd = true;
	}

	/// <summary>
	/// Walks every descendant of tf. Each widget keeps its depth modulo 100 and adds the base, so
	/// sibling order inside the object survives. For example, a depth of 1207 with base 1300
	/// becomes 7 + 1300 = 1307. The bases used are 1000 + 100 × seat for sailors, 2400 − 100 ×
	/// (index − 1) for heroes and 5000 + 100 × index for pets.
	/// </summary>
	private void AdjustDepth(Transform tf, int depth) {

		foreach (Transform t in tf)
		{
			UIWidget w = t.GetComponent<UIWidget>();

			if (w)
			{
				w.depth = w.depth % 100;
				w.depth += depth;
			}

			AdjustDepth( t, depth );
		}
	}

	/// <summary>
	/// Copies fish 1–27 and materials 1–15 from the save into the working arrays; index 0 of each
	/// array is not used. The limits are set first and the totals last, through CheckStorage.
	/// </summary>
	public void InitStorageData() {
		CheckStorageLimit ();

		m_fishCount = 0;
		for (int idx = 1 ; idx < 28 ; ++ idx)
		{
			m_fishList[idx] = userSaveData.GetFishCount(idx);
		}

		m_matCount = 0;
		for (int idx = 1 ; idx < 16; ++idx)
		{
			m_materialsList[idx] = userSaveData.GetMaterialsCount(idx);
		}

		CheckStorage ();
	}

	/// <summary>
	/// The fish limit comes from the upgrade table at the fishery level and grows by 20% per hero,
	/// truncated to an int; potion 4 triples both limits. For example, a base of 1000 with two
	/// heroes gives 1000 + 400 = 1400, or 4200 with the potion.
	/// </summary>
	private void CheckStorageLimit() {
		m_fishLimit = ItemUpgradeTable.upgradeValueX(1, userSaveData.fisheryLevel);

		m_matLimit = ItemUpgradeTable.upgradeValueX(2, userSaveData.storageLevel);
		
		if (userSaveData.GetHeroCount() > 0)
			m_fishLimit += (int)(m_fishLimit * (userSaveData.GetHeroCount() * 0.2f));

		if( userSaveData.GetPotionTimeData (4) > 0) {
			m_fishLimit = m_fishLimit * 3;
			m_matLimit = m_matLimit * 3;
		}
	}

	/// <summary>
	/// Rebuilds both totals from the arrays. Methods such as LessFishNumber change the arrays
	/// without touching the totals, and this brings them back in line.
	/// </summary>
	private void CheckStorage() {
		m_fishCount = 0;
		for (int idx = 1 ; idx < 28 ; ++ idx)
		{
			m_fishCount += m_fishList[idx];
		}

		m_matCount = 0;
		for (int idx = 1 ; idx < 16; ++idx)
		{
			m_matCount += m_materialsList[idx];
		}
	}

	/// <summary>
	/// Totals and menu labels are refreshed, then the arrays are written into userSaveData. This
	/// method does not call userSaveData.SaveData, so writing to storage waits for a later SaveData
	/// call.
	/// </summary>
	public void SaveStorageData() {
		CheckStorage ();
		UpdateMenuLabel ();

		for (int idx = 1 ; idx < 28 ; ++ idx)
		{
			userSaveData.SetFishCount(idx, m_fishList[idx]);
		}
		
		for (int idx = 1 ; idx < 16; ++idx)
		{
			userSaveData.SetMaterialsCount(idx, m_materialsList[idx]);
		}
	}

	/// <summary>
	/// Splits a percentage of the fish limit evenly over the fish types the net allows, plus one
	/// each. For example, limit 2000 and 30% give 600; with 4 types that is 150 + 1 = 151 per type.
	/// A percentage of 0 still adds 1 per type, and a negative one adds nothing.
	/// </summary>
	public void AddSaveFish(float fishPercent) {
		float catchValue = (m_fishLimit / 100f) * fishPercent;
		if (catchValue < 0)
			return;
		
		int fishnetLevel = GetItemLevel(3);
		int fishTypeCount = ItemUpgradeTable.upgradeValueX(3, fishnetLevel);
		int gainPerType = (int)(catchValue / fishTypeCount);
		++gainPerType;

		for (int i = 1; i < fishTypeCount+1; ++i)
		{
			string fishKey = FishTable.key(i);

			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX(string.Format("SAILOR_BTN_{0}", Random.Range(1, 5)));

			AddGoods(1, i, gainPerType, FishTable.spriteFilename(fishKey) );
			
			// The zero-count calls add no fish and only pull more visual fish from the pool. Below
			// 10 types each type shows three fish, otherwise two.
			if( fishTypeCount < 10)
			{
				AddGoods(1, i, 0, FishTable.spriteFilename(fishKey) );
				AddGoods(1, i, 0, FishTable.spriteFilename(fishKey) );
			}
			else
			{
				AddGoods(1, i, 0, FishTable.spriteFilename(fishKey) );
			}
			
		}
		
		if( !m_sfxOff )
			Singleton<SoundManager>.instance.PlaySFX(string.Format("HIRING_CREW{0}", Random.Range(1, 8)));
		
		userSaveData.SaveData();
	}
	
	/// <summary>
	/// Type 1 adds fish and type 2 adds materials; any other type only shows the visual and saves.
	/// </summary>
	public void AddGoods(int type, int gainIdx, int gainNumber, string spriteName) {

		// The dequeued object goes straight back to the end of the queue, so the pool cycles in a
		// fixed order. If that object is still active, no new visual is shown, but the counts are
		// still added.
		GameObject fishObj = m_catchFishQueue.Dequeue();
		m_catchFishQueue.Enqueue(fishObj);

		if( !fishObj.activeSelf )
		{
			// Random.Range with ints excludes the maximum, so x falls in −294…288 and y in
			// −165…−92.
			fishObj.transform.localPosition = new Vector3(-294 + Random.Range(0, 583), -165 + Random.Range(0,74), 0);
			NGUITools.SetActive( fishObj, true);
			
			GameObject fishInner = fishObj.transform.GetChild(0).gameObject;
			CatchFish cf = fishInner.GetComponent<CatchFish>();
			cf.FishSet(spriteName);
		}

		// In dolphin mode the quest also counts the gained amount, including the zero-count visual
		// calls from AddSaveFish.
		if (m_dolphinMode)
			m_questManager.addDolphinGainCount(gainNumber);

		if (type == 1)
		{
			m_fishList[gainIdx] += gainNumber;
			m_fishCount += gainNumber;

			userSaveData.AddRecordFishCount(gainNumber);
			// At most one achievement tier is gained per call, up to tier 3. The Google Play
			// unlock is attempted only while connected, but the tier is counted either way.
			if (userSaveData.feat_fishCountLevel < 3
				&& userSaveData.record_fishCount >= AchievementsTable.goal(userSaveData.feat_fishCountLevel + 1))
			{
				++userSaveData.feat_fishCountLevel;
				if( GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED )
					SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById( AchievementsTable.googleID(userSaveData.feat_fishCountLevel) );
			}
			
			if (m_currentPage == GameConfig.UiPage.Fishsale)
			{
				m_fishsalePage.FishPriceUpdate(gainIdx);
				m_fishsalePage.AddFishEffect(gainIdx);
			}

		} else if (type == 2)
		{
			m_materialsList[gainIdx] += gainNumber;
			m_matCount += gainNumber;

			if (m_currentPage == GameConfig.UiPage.Materials)
			{
				m_materialsPage.MatNumberUpdate(gainIdx);
				m_materialsPage.AddMatEffect(gainIdx);
			}

			CheckConfirmIcon(6);
		}
		
		// SaveStorageData recalculates the totals, so the += on the counts above only matters for
		// code that reads them before this call.
		SaveStorageData();
	}

	/// <summary>
	/// Uses the same rotating pool as AddGoods. If the next effect object is still active, nothing
	/// new is shown.
	/// </summary>
	public void AddCatchFishEffect() {

		GameObject catchFish = m_catchFishEffectQueue.Dequeue();
		m_catchFishEffectQueue.Enqueue(catchFish);

		if( !catchFish.activeSelf )
			NGUITools.SetActive(catchFish, true);
	}

	/// <summary>
	/// When a ship already exists, the new one is built next to it, then sailors, heroes and the
	/// pet are moved seat by seat to the same indices, and only after that is the old ship
	/// destroyed. Keeping the indices keeps m_sailorSpot valid. Otherwise this is the first ship,
	/// and InitSailor fills it from the save data.
	/// </summary>
	public void AddShip(GameObject root, int shipNumber) {

		if(userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
            if (shipRoot)
            {
                ShipInfo beforeShipInfo = shipRoot.GetComponent<ShipInfo>();

                GameObject shipObj = m_shipCreator.CreateShip(root, shipNumber);
                ShipInfo afterShipInfo = shipObj.GetComponent<ShipInfo>();

                // The big seats are moved to their fixed x positions before the heroes are
                // reparented into them, so the heroes land in the adjusted places.
                repositionBigSeat(afterShipInfo);

				// Only pet slot 1 lives on the ship. The other pet seats stay on m_petPosition and
				// are unaffected by ship changes.
				m_petPosition.PetSeat[1] = afterShipInfo.PetSeat;

                for (int idx = 0; idx < 8; ++idx)
                {
                    if (beforeShipInfo.BasicSeat[idx].transform.childCount > 0)
                    {
                        GameObject sailorRoot = beforeShipInfo.BasicSeat[idx].transform.GetChild(0).gameObject;
                        if (sailorRoot)
                        {
							// Each moved object gets its local transform reset so it sits at the
							// new seat's origin. Pets are set to 0.8 scale, matching the scale
							// AddPet and InitSailor use.
							sailorRoot.transform.parent = afterShipInfo.BasicSeat[idx].transform;
                            sailorRoot.transform.localPosition = new Vector3(0, 0, 0);
                            sailorRoot.transform.localRotation = new Quaternion();
                            sailorRoot.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }

                for (int idx = 1; idx < 6; ++idx)
                {
                    if (beforeShipInfo.BigSeat[idx - 1].transform.childCount > 0)
                    {
                        GameObject heroRoot = beforeShipInfo.BigSeat[idx - 1].transform.GetChild(0).gameObject;
                        if (heroRoot)
                        {
							heroRoot.transform.parent = afterShipInfo.BigSeat[idx - 1].transform;
                            heroRoot.transform.localPosition = new Vector3(0, 0, 0);
                            heroRoot.transform.localRotation = new Quaternion();
                            heroRoot.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }

                if (beforeShipInfo.PetSeat.transform.childCount > 0)
                {
                    GameObject petRoot = beforeShipInfo.PetSeat.transform.GetChild(0).gameObject;
                    if (petRoot)
                    {
						petRoot.transform.parent = afterShipInfo.PetSeat.transform;
						petRoot.transform.localPosition = new Vector3(0, 0, 0);
						petRoot.transform.localRotation = new Quaternion();
						petRoot.transform.localScale = new Vector3(0.8f, 0.8f, 1);
					}
                }

                NGUITools.Destroy(shipRoot);
            }
		} else {
			m_shipCreator.CreateShip(root, shipNumber);
			InitSailor();
		}
	}

	/// <summary>
	/// Sets the x of the five big seats to fixed values and keeps each seat's y from the ship
	/// prefab.
	/// </summary>
	private void repositionBigSeat(ShipInfo shipData) {
		for (int idx = 1; idx < 6; ++idx)
		{
			switch (idx)
			{
			case 1:
				shipData.BigSeat[idx-1].transform.localPosition = new Vector3(-148, shipData.BigSeat[idx-1].transform.localPosition.y);
				break;
			case 2:
				shipData.BigSeat[idx-1].transform.localPosition = new Vector3(-70, shipData.BigSeat[idx-1].transform.localPosition.y);
				break;
			case 3:
				shipData.BigSeat[idx-1].transform.localPosition = new Vector3(4, shipData.BigSeat[idx-1].transform.localPosition.y);
				break;
			case 4:
				shipData.BigSeat[idx-1].transform.localPosition = new Vector3(70, shipData.BigSeat[idx-1].transform.localPosition.y);
				break;
			case 5:
				shipData.BigSeat[idx-1].transform.localPosition = new Vector3(140, shipData.BigSeat[idx-1].transform.localPosition.y);
				break;
			}
		}
	}

	/// <summary>
	/// Maps a sailor number (0 for the captain) to its basic seat index. A repeated key overwrites
	/// the old value.
	/// </summary>
	public void SetSailorSpot(int sailorNum, int spot) {
		if (m_sailorSpot.ContainsKey(sailorNum))
			m_sailorSpot[sailorNum] = spot;
		else
			m_sailorSpot.Add(sailorNum, spot);
	}

	/// <summary>
	/// Returns −1 for an unknown sailor. UpdateSailor and GoldFishEventSignal skip that case.
	/// </summary>
	public int GetSailorSpot(int sailorNum) {
		if (m_sailorSpot.ContainsKey(sailorNum))
			return m_sailorSpot[sailorNum];
		else
			return -1;
	}

	/// <summary>
	/// Clears the basic seats, then centers the crew. The start seat depends on the sailor count:
	/// 0–1 gives 3, 2–3 gives 2, 4–5 gives 1, and anything else gives 0. For example, with 3
	/// sailors the captain sits in seat 2 and sailors 1–3 in seats 3, 4 and 5. With 7 sailors the
	/// crew fills seats 0–7.
	/// </summary>
	public void InitSailor() {

		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();

				repositionBigSeat(shipData);
				m_petPosition.PetSeat[1] = shipData.PetSeat;
				
				for (int idx = 0; idx < 8; ++idx)
				{
					if (shipData.BasicSeat[idx].transform.childCount > 0)
					{
						GameObject root = shipData.BasicSeat[idx].transform.GetChild(0).gameObject;
						if (root)
						{
							NGUITools.Destroy(root);
						}
					}
				}

				int pos_index = 0;

				switch (userSaveData.sailorCount) {
				case 0:
				case 1:
					pos_index = 3;
					break;
				case 2:
				case 3:
					pos_index = 2;
					break;
				case 4:
				case 5:
					pos_index = 1;
					break;
				}

				SetSailorSpot(0, pos_index);
				// The captain is created as sailor type 0 at level 1, and every hired sailor as
				// type 1 at the level stored in the save.
				m_sailorCreator.CreateSailor(shipData.BasicSeat[pos_index], 0, 1, false);
				AdjustDepth(shipData.BasicSeat[pos_index].transform, 1000 + (pos_index * 100));
				++pos_index;

				for (int idx = 1; idx < userSaveData.sailorCount + 1; ++idx) {
					SetSailorSpot(idx, pos_index);
					m_sailorCreator.CreateSailor(shipData.BasicSeat[pos_index], 1, userSaveData.GetSailorLevel(idx), false);
					AdjustDepth(shipData.BasicSeat[pos_index].transform, 1000 + (pos_index * 100));
					++pos_index;
				}

				// Heroes and pets are created only for the slots the save marks as owned. The big
				// seats are not cleared first.
				for (int idx = 1; idx < 6; ++idx) {
					if (userSaveData.GetHeroData(idx)) {
						m_heroCreator.CreateHero(shipData.BigSeat[idx-1], idx, 1);
						AdjustDepth(shipData.BigSeat[idx-1].transform, 2400 -((idx-1) * 100));
					}
				}

				for (int idx = 1; idx < 5; ++idx) {
					if (userSaveData.GetPetData(idx)) {
						GameObject obj = m_petCreator.CreatePet(m_petPosition.PetSeat[idx-1], idx);
						Pet pet = obj.GetComponent<Pet>();
						pet.Create( false );
						obj.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
						AdjustDepth(m_petPosition.PetSeat[idx-1].transform, 5000 +(idx * 100));
					}
				}

			}
		}

	}
	
	/// <summary>
	/// Expects sailorCount to already include the new sailor; the buy buttons increment it first.
	/// When the count becomes 2, 4 or 6 the start seat moves one to the left, so the existing crew
	/// is re-seated from the new start before the new sailor is placed. Otherwise the new sailor
	/// goes straight to start + count, which matches the layout InitSailor would produce.
	/// </summary>
	public void AddSailor() {
		
		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();
				
				int pos_index = 0;
				bool bResetSailor = false;
				switch (userSaveData.sailorCount) {
				case 0:
				case 1:
					pos_index = 3;
					break;
				case 2:
					bResetSailor = true;
					pos_index = 2;
					break;
				case 3:
					pos_index = 2;
					break;
				case 4:
					bResetSailor = true;
					pos_index = 1;
					break;
				case 5:
					pos_index = 1;
					break;
				case 6:
					bResetSailor = true;
					break;
				}

				if (bResetSailor)
				{
					// Going through the crew in ascending order moves each member into the seat
					// its predecessor just left, so no seat ever holds two. For example, going
					// from 1 to 2 sailors moves the captain from seat 3 to 2 and sailor 1 from 4
					// to 3, and sailor 2 takes seat 4.
					for (int idx = 0; idx < userSaveData.sailorCount; ++idx) {
						if (shipData.BasicSeat[m_sailorSpot[idx]].transform.childCount > 0)
						{
							GameObject root = shipData.BasicSeat[m_sailorSpot[idx]].transform.GetChild(0).gameObject;
							if (root)
							{
								SetSailorSpot(idx, pos_index);
								root.transform.parent = shipData.BasicSeat[pos_index].transform;
								AdjustDepth(shipData.BasicSeat[pos_index].transform, 1000 + (pos_index * 100));
								root.transform.localPosition = new Vector3(0, 0, 0);
								++pos_index;
							}
						}
					}
				
					SetSailorSpot(userSaveData.sailorCount, pos_index);
					m_sailorCreator.CreateSailor(shipData.BasicSeat[pos_index], 1, 1, false);
					AdjustDepth(shipData.BasicSeat[pos_index].transform, 1000 + (pos_index * 100));
				}
				else
				{
					// For counts 3, 5 and 7 nothing moves. For example, a count of 3 puts the new
					// sailor at 2 + 3 = 5.
					pos_index += userSaveData.sailorCount;
					SetSailorSpot(userSaveData.sailorCount, pos_index);
					m_sailorCreator.CreateSailor(shipData.BasicSeat[pos_index], 1, 1, false);
					AdjustDepth(shipData.BasicSeat[pos_index].transform, 1000 + (pos_index * 100));
				}
			}
		}
	}

	/// <summary>
	/// Makes every seated sailor and hero re-read its levels after a net, bait, ship or captain
	/// change. Pets are not touched.
	/// </summary>
	private void SetSailorFishnetLevel() {

		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();

				for (int idx = 0; idx < 8; ++idx)
				{
					if (shipData.BasicSeat[idx].transform.childCount > 0)
					{
						GameObject root = shipData.BasicSeat[idx].transform.GetChild(0).gameObject;
						if (root)
						{
							Sailor sailor = root.GetComponent<Sailor>();
							sailor.InitLevels();
						}
					}
				}

				for (int idx = 0; idx < 5; ++idx)
				{
					if (shipData.BigSeat[idx].transform.childCount > 0)
					{
						GameObject root = shipData.BigSeat[idx].transform.GetChild(0).gameObject;
						if (root)
						{
							BigHero hero = root.GetComponent<BigHero>();
							hero.InitLevels();
						}
					}
				}
			}
		}
	}

	public int GetFishNumber(int fishIdx) {
		return m_fishList[fishIdx];
	}

	/// <summary>
	/// Only the array and the fish-sale cell change. m_fishCount catches up the next time
	/// CheckStorage runs, and nothing is saved here.
	/// </summary>
	public void LessFishNumber(int fishIdx, int value) {
		m_fishList[fishIdx] -= value;
		
		if (m_currentPage == GameConfig.UiPage.Fishsale)
			m_fishsalePage.FishPriceUpdate(fishIdx);
	}

	public int GetMaterialsNumber(int materialsIdx) {
		return m_materialsList[materialsIdx];
	}

	/// <summary>
	/// Like LessFishNumber, this leaves m_matCount and the save data to a later CheckStorage or
	/// SaveStorageData call. The gear badge is rechecked because materials affect what can be
	/// upgraded.
	/// </summary>
	public void AddMaterialsNumber(int materialsIdx, int value) {
		m_materialsList[materialsIdx] += value;
		
		if (m_currentPage == GameConfig.UiPage.Materials)
			m_materialsPage.MatNumberUpdate(materialsIdx);

		CheckConfirmIcon(6);
	}

	public void LessMaterialsNumber(int materialsIdx, int value) {
		m_materialsList[materialsIdx] -= value;
		
		if (m_currentPage == GameConfig.UiPage.Materials)
			m_materialsPage.MatNumberUpdate(materialsIdx);

		CheckConfirmIcon(6);
	}

	/// <summary>
	/// The button is chosen by its GameObject name. A tutorial step advances only when the current
	/// step matches that button: 2 for fish sale, 3 for sailors, 5 for captain, 6 for ship, 7 for
	/// gear and 8 for materials. Pressing the page already shown changes nothing.
	/// </summary>
	public void MainMenuBtn(GameObject menuBtn) {

		if (!m_sfxOff)
			SoundManager.PlayButtonClickSound();

		switch (menuBtn.name) {
		case "Btn_Captain":
			if( userSaveData.tutoSetp == 5 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Captain) {
				DeactivateAllPages();
				m_captianPageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_currentPage = GameConfig.UiPage.Captain;
			}
			break;
		case "Btn_Ship":
			if( userSaveData.tutoSetp == 6 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Ship) {
				DeactivateAllPages();
				// The ship page is the only page DeactivateAllPages disables, so it has to be
				// turned back on before it is moved on screen.
				NGUITools.SetActive(m_shipPageObj, true);
				m_shipPageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_currentPage = GameConfig.UiPage.Ship;
			}
			break;
		case "Btn_Fman":
			if( userSaveData.tutoSetp == 3 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Sailor) {
				DeactivateAllPages();
				m_sailorPageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_currentPage = GameConfig.UiPage.Sailor;
			}
			break;
		case "Btn_Gear":
			if( userSaveData.tutoSetp == 7 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Item) {
				DeactivateAllPages();
				m_goodsPageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_goodsPage.UpdateAllMat();
				m_currentPage = GameConfig.UiPage.Item;
			}
			break;
		case "Btn_Fishsale":
			if( userSaveData.tutoSetp == 2 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Fishsale) {
				DeactivateAllPages();
				m_fishsalePageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_fishsalePage.FishPriceAllUpdate();
				m_currentPage = GameConfig.UiPage.Fishsale;
			}
			break;
		case "Btn_Mat":
			if( userSaveData.tutoSetp == 8 )
			{
				userSaveData.tutoSetp += 1;
				m_tutoManager.MsgSet();
			}

			if (m_currentPage != GameConfig.UiPage.Materials) {
				DeactivateAllPages();
				m_materialsPageObj.transform.localPosition = new Vector3(0, -365, 0);
				m_materialsPage.MatNumberAllUpdate();
				m_currentPage = GameConfig.UiPage.Materials;
			}
			break;
		}
	}

	/// <summary>
	/// Pages are hidden by moving them to x = −2000, so they stay active and keep their state. The
	/// ship page is also disabled.
	/// </summary>
	private void DeactivateAllPages() {
		m_fishsalePageObj.transform.localPosition = new Vector3(-2000, -365, 0);
		m_materialsPageObj.transform.localPosition = new Vector3(-2000, -365, 0);
		m_sailorPageObj.transform.localPosition = new Vector3(-2000, -365, 0);
		m_goodsPageObj.transform.localPosition = new Vector3(-2000, -365, 0);
		m_captianPageObj.transform.localPosition = new Vector3(-2000, -365, 0);
		m_shipPageObj.transform.localPosition = new Vector3(-2000, -365, 0);

		if(m_shipPageObj.activeSelf)
			NGUITools.SetActive(m_shipPageObj, false);
	}

	/// <summary>
	/// Fish type 1 pays gold using the long price. Type 3 pays diamonds using the price cast to
	/// int. Only these two types pay; the count is cleared either way. An empty slot only plays the
	/// click sound.
	/// </summary>
	public void FishSellBtn(int fishIdx, long currentPrice) {
		if (m_fishList[fishIdx] > 0)
		{
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("SELL");

			int fishType = m_fishsalePage.GetFishType(fishIdx);

			if (fishType == 1) {
				ChangeUserGold(m_fishList[fishIdx] * currentPrice);
			} else if (fishType == 3) {
				ChangeUserDiamond(m_fishList[fishIdx] * (int)currentPrice);
			}
			
			m_fishList[fishIdx] = 0;
			SaveStorageData();
			m_fishsalePage.FishPriceUpdate(fishIdx);
			m_fishsalePage.SellFishEffect(fishIdx);

		}
		else
		{
			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();
		}
	}

	/// <summary>
	/// Also advances tutorial step 1. The quest fish is skipped so the quest keeps it. The sound
	/// and the save run once after the loop, and only if something sold.
	/// </summary>
	public void FishAllSellBtn() {

		bool isSell = false;
		if( userSaveData.tutoSetp == 1 )
		{
			userSaveData.tutoSetp += 1;
			m_tutoManager.MsgSet();
		}

		for (int idx = 1 ; idx < 28; ++idx)
		{
			if( userSaveData.questFishIdx == idx )
				continue;

			if (m_fishList[idx] > 0)
			{

				long currentPrice = m_fishsalePage.GetCurrentFishPrice(idx);
				int fishType = m_fishsalePage.GetFishType(idx);

				if (fishType == 1) {
					ChangeUserGold(m_fishList[idx] * currentPrice);
				} else if (fishType == 3) {
					ChangeUserDiamond(m_fishList[idx] * (int)currentPrice);
				}

				m_fishList[idx] = 0;
				m_fishsalePage.FishPriceUpdate(idx);
				m_fishsalePage.SellFishEffect(idx);

				isSell = true;
			}
		}
		
		if (isSell)
		{
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("SELL");

			SaveStorageData();
		}
		else
		{
			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();
		}
	}

	/// <summary>
	/// Sells every unit of one material for gold at the price given by the caller.
	/// </summary>
	public void MatSellBtn(int matIdx, long matPrice) {
		if (m_materialsList[matIdx] > 0)
		{
			ChangeUserGold(m_materialsList[matIdx] * matPrice);
			m_materialsList[matIdx] = 0;
			SaveStorageData();
			m_materialsPage.MatNumberUpdate(matIdx);
			m_materialsPage.SellMatEffect(matIdx);

			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("SELL");
		}
		else
		{
			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();
		}
	}

	/// <summary>
	/// Converts one batch of the rate's size into one unit of the next material. It costs gold from
	/// the table, less a percentage from captain ability 10; for example, a fee of 1000 with a
	/// value of 15 loses 150 and costs 850. Tip 41 shows on a gold shortfall and tip 43 when there
	/// is too little material.
	/// </summary>
	public void MatExBtn(int matIdx) {

		if( userSaveData.tutoSetp == 9 )
		{
			userSaveData.tutoSetp += 1;
			m_tutoManager.MsgSet();

			Singleton<IGAWorksManager>.instance.FirstTimeExperience("Tutorial_End");
		}

		int mulValue = MaterialsTable.exchangingRate(matIdx);
		if (m_materialsList[matIdx] >= mulValue) {
			int exMat = MaterialsTable.exchangMaterialsIdx(matIdx);
			long nValue = MaterialsTable.exchangingGold(matIdx);
			
			int captainLevel = userSaveData.GetCaptainLevel (10);
			int captainValue = CaptainUpgradeTable.valueX (10, captainLevel);
			int reducePrice = (int)(nValue / 100f * captainValue);
			nValue -= reducePrice;
			
			if (userSaveData.gold >= nValue)
			{
				++m_materialsList[exMat];
				m_materialsList[matIdx] -= mulValue;
				ChangeUserGold(nValue * -1);
				SaveStorageData();
				m_materialsPage.MatNumberUpdate(matIdx);
				m_materialsPage.ChangeMatEffect(matIdx);
				// The effects are shown on matIdx + 1, the next material index, while the count
				// itself is added to whatever exchangMaterialsIdx returned.
				m_materialsPage.ChangeAddMatEffect(matIdx + 1);
				m_materialsPage.MatNumberUpdate(matIdx + 1);
				CheckConfirmIcon(ConfirmIndex.PORT);
				CheckConfirmIcon(6);

				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("MAT_CONVERT");
			}
			else
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

				Singleton<GameTip>.instance.TipSetup (41);
			}
		} else {
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
			
			Singleton<GameTip>.instance.TipSetup (43);
		}
	}

	/// <summary>
	/// Converts as many whole batches as the material allows. For example, 35 units at a rate of 10
	/// give 3 batches. If gold covers fewer batches, it converts gold / fee batches instead. It
	/// returns true only when at least one batch was converted.
	/// </summary>
	private bool MatAllEx(int matIdx) {
		bool change = false;
		int mulValue = MaterialsTable.exchangingRate(matIdx);
		if (m_materialsList[matIdx] >= mulValue)
		{
			int exMat = MaterialsTable.exchangMaterialsIdx(matIdx);
			int mulCount = m_materialsList[matIdx] / mulValue;
			long nValue = MaterialsTable.exchangingGold(matIdx);
			
			int captainLevel = userSaveData.GetCaptainLevel (10);
			int captainValue = CaptainUpgradeTable.valueX (10, captainLevel);
			int reducePrice = (int)(nValue / 100f * captainValue);
			nValue -= reducePrice;

			if (userSaveData.gold >= (mulCount * nValue) )
			{
				m_materialsList[exMat] += mulCount;
				m_materialsList[matIdx] -= (mulCount * mulValue);
				ChangeUserGold(mulCount * nValue * -1);
				change = true;
			}
			else
			{
				int nBuyCount = (int)(userSaveData.gold / nValue);
				m_materialsList[exMat] += nBuyCount;
				m_materialsList[matIdx] -= (nBuyCount * mulValue);
				ChangeUserGold(nBuyCount * nValue * -1);

				if(nBuyCount > 0)
					change = true;	
			} 

			SaveStorageData();
			m_materialsPage.ChangeMatEffect(matIdx);
		}

		return change;
	}

	/// <summary>
	/// Tries to produce a target count of matIdx by chaining conversions up from material 1,
	/// starting at 1000 and dividing by 10 on each failure until 1. Each successful pass increments
	/// passCount, which drives the effects and the save. Nothing lies below material 1, so for it the
	/// loop does not run.
	/// </summary>
	private bool MatAllEx2(int matIdx) {
		// mulCount[i] holds how many units of material i must be produced in the current plan.
		// bChange marks the lower materials that were actually converted, for the effects at the
		// end.
		bool change = false;

		int[] mulCount = new int[16];
		bool[] bChange = new bool[16];
		int captainLevel = userSaveData.GetCaptainLevel (10);
		int captainValue = CaptainUpgradeTable.valueX (10, captainLevel);
		bool bWhile = matIdx > 1;
		
		int failReason = 0;
		int passCount = 0;
		for (int idx = 0 ; idx < 16 ; ++ idx)
		{
			bChange[idx] = false;
		}

		// targetCount drops 1000 → 100 → 10 → 1 on each failed plan. A successful plan is carried
		// out and then tried again at the same size, so the loop keeps producing batches until the
		// smallest size fails.
		int targetCount = 1000;

		// For example, with a rate of 10 at each step, 250 of material 1, 5 of material 2 and
		// enough gold, target 3 fails at 1000, 100 and 10. At 1 it converts 50 → 5, then 10 → 1.
		// Later passes convert 100 → 10 → 1 twice. The next pass finds material 1 short and stops,
		// giving 3 in total.
		while(bWhile)
		{
			long totalFee = 0;
			bool bComplete = true;
			
			for (int idx = 0 ; idx < 16 ; ++ idx)
			{
				mulCount[idx] = 0;
			}
			
			mulCount[matIdx] = targetCount;
			
			// Plans from the target downward. Step i needs rate × mulCount[i+1] units of material
			// i. If there is enough, the chain ends there. If not, the shortage becomes the amount
			// to make one level lower. Material 1 has nothing below it, so a shortage there fails
			// with reason 2.
			for (int idx = matIdx - 1 ; idx > 0 ; -- idx)
			{
				int mulValue = MaterialsTable.exchangingRate(idx) * mulCount[idx+1];
				int shortage = mulValue - m_materialsList[idx];
				if (shortage <= 0)
				{
					long nValue = MaterialsTable.exchangingGold(idx);
					
					int reducePrice = (int) (nValue / 100f * captainValue);
					nValue -= reducePrice;
					
					// The fee is charged per unit produced at the step above, after the captain
					// discount, and added up along the chain. The plan fails with reason 1 as soon
					// as the total goes over the gold held.
					totalFee += (nValue * mulCount[idx+1]);
					
					if(userSaveData.gold < totalFee)
					{
						failReason = 1;
						// Setting idx to 0 ends the for loop after this pass; continue then skips
						// the rest of the body.
						idx = 0;
						bComplete = false;
						
						if (targetCount <= 1)
							bWhile = false;
						else
							targetCount = targetCount / 10;
					}
					else
					{
						bComplete = true;
						idx = 0;
					}
					
					
					continue;
				}
				else
				{
					mulCount[idx] = shortage;

					long nValue = MaterialsTable.exchangingGold(idx);
					
					int reducePrice = (int) (nValue / 100f * captainValue);
					nValue -= reducePrice;
					
					totalFee += (nValue * mulCount[idx+1]);
					
					if(userSaveData.gold < totalFee)
					{
						failReason = 1;
						idx = 0;
						bComplete = false;

						if (targetCount <= 1)
							bWhile = false;
						else
							targetCount = targetCount / 10;
					}
					
					if (idx == 1) {
						failReason = 2;
						idx = 0;
						bComplete = false;

						if (targetCount <= 1)
							bWhile = false;
						else
							targetCount = targetCount / 10;
					}
				}
			}

			if( bComplete && bWhile )
			{
				// Carries out the plan from the bottom up, so each step's output is in place
				// before the step above uses it. The gold is checked again for each step before it
				// is spent.
				for (int idx = 1 ; idx < matIdx; ++idx)
				{
					if (mulCount[idx+1] > 0)
					{
						int mulValue = MaterialsTable.exchangingRate(idx) * mulCount[idx+1];
						if (m_materialsList[idx] >= mulValue)
						{
							int exMat = MaterialsTable.exchangMaterialsIdx(idx);
							long nValue = MaterialsTable.exchangingGold(idx);
							
							int reducePrice = (int) (nValue / 100f * captainValue);
							nValue -= reducePrice;
							
							if (userSaveData.gold >= (mulCount[idx+1] * nValue) )
							{
								m_materialsList[exMat] += mulCount[idx+1];
								m_materialsList[idx] -= mulValue;
								bChange[idx] = true;
								ChangeUserGold(mulCount[idx+1] * nValue * -1);
							}
							else
							{
								failReason = 1;
								// Setting idx to matIdx stops the upward loop. Steps already done
								// stay applied, and bComplete remains true, so this pass is still
								// counted in passCount.
								idx = matIdx;

								if (targetCount <= 1)
									bWhile = false;
								else
									targetCount = targetCount / 10;
							}
						}
					}
				}
			}

			if (bComplete && bWhile)
				++passCount;
		}
		
		Debug.Log("loopCnt = " + passCount);

		// At least one successful pass shows the effects on the changed lower materials and the
		// target, and saves both storage and user data. Otherwise the first failure reason picks
		// the tip: 41 for gold, 43 for anything else.
		if (passCount > 0)
		{
			for (int idx = 1 ; idx < matIdx; ++idx)
			{
				if (bChange[idx])
					m_materialsPage.ChangeMatEffect(idx);
			}
			
			m_materialsPage.ChangeAddMatEffect(matIdx);

			SaveStorageData();
			userSaveData.SaveData ();
			change = true;
		}
		else
		{
			if (failReason == 1) {
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

				Singleton<GameTip>.instance.TipSetup (41);
			}
			else
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

				Singleton<GameTip>.instance.TipSetup (43);
			}
		}


		return change;
	}

	/// <summary>
	/// Index 0 is not a material and is ignored. The sailor and gear badges are rechecked whether
	/// or not the exchange worked.
	/// </summary>
	public void MatAllExBtn(int matIdx) {
		bool ableEx = false;
		
		if (matIdx > 0) {
			if (MatAllEx2(matIdx))
				ableEx = true;
		}


		CheckConfirmIcon(ConfirmIndex.PORT);
		CheckConfirmIcon(6);

		if (ableEx)
		{
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("MAT_CONVERT");
			
			m_materialsPage.MatNumberAllUpdate();
		}
	}

	/// <summary>
	/// The price is the table gold for the next level less the captain GOLD percentage; for
	/// example, 5000 at 10 costs 4500. Level 0 means hiring, and levels 1–8 upgrade up to 9. Only
	/// sailor indices 1–7 are accepted, and any other index does nothing.
	/// </summary>
	public void SailorBuyGoldBtn(int sailorIdx) {

		if( userSaveData.tutoSetp == 4 )
		{
			userSaveData.tutoSetp += 1;
			m_tutoManager.MsgSet();
		}

		int sailorLevel = userSaveData.GetSailorLevel(sailorIdx);

		int captainLevel = userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
		int captainValue = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, captainLevel);
		long upPrice = SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) - (long)(SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) / 100f * captainValue);

		if (sailorLevel == 0) {
			if (sailorIdx > 0 && sailorIdx < 8) {
				if (userSaveData.gold >= upPrice) {
					ChangeUserGold(upPrice * -1);
					// sailorCount is raised before AddSailor because AddSailor picks seats from
					// the new count.
					++userSaveData.sailorCount;
					userSaveData.SetSailorLevel (sailorIdx, 1);
					userSaveData.SaveData();

					AddSailor();
					UpdateSailorCountLabel ();
					m_sailorPage.BuySailor (sailorIdx);
					CheckConfirmIcon(ConfirmIndex.PORT);

					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX(string.Format("HIRING_CREW{0}", sailorIdx));
				}
				else
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (41);
				}
			}
		} else if (sailorLevel < 9) {
			if (sailorIdx > 0 && sailorIdx < 8) {
				if (userSaveData.gold >= upPrice) {
					ChangeUserGold(upPrice * -1);
					userSaveData.SetSailorLevel (sailorIdx, sailorLevel + 1);
					userSaveData.SaveData();
					UpdateSailor(sailorIdx, userSaveData.GetSailorLevel(sailorIdx));
					m_sailorPage.UpgradeSailor (sailorIdx);
					CheckConfirmIcon(ConfirmIndex.PORT);

					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
				}
				else
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (41);
				}
			}
		}
	}

	/// <summary>
	/// Only checks the balance and opens the ask popup with kind 1, the sailor index and the price.
	/// This method spends nothing.
	/// </summary>
	public void SailorBuyDiamondBtn(int sailorIdx) {
		int sailorLevel = userSaveData.GetSailorLevel(sailorIdx);
		int upPrice = SailorUpgradeTable.upgradDiamond(sailorIdx, sailorLevel + 1);

		if (userSaveData.diamond >= upPrice) 
		{
			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();

			if( !m_buyAskPopup.gameObject.activeSelf)
				NGUITools.SetActive(m_buyAskPopup.gameObject, true );
			
			m_buyAskPopup.Open(1, sailorIdx, upPrice);
		}
		else
		{
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

			Singleton<GameTip>.instance.TipSetup (47);
		}
	}

	/// <summary>
	/// Spends diamonds directly, with the same hire and upgrade rules as the gold version but no
	/// captain discount.
	/// </summary>
	public void SailorBuyDiamondBtn2(int sailorIdx) {
		
		int sailorLevel = userSaveData.GetSailorLevel(sailorIdx);
		int upPrice = SailorUpgradeTable.upgradDiamond(sailorIdx, sailorLevel + 1);
		
		if (sailorLevel == 0) {
			if (sailorIdx > 0 && sailorIdx < 8) {
				if (userSaveData.diamond >= upPrice) {
					ChangeUserDiamond(upPrice * -1);
					++userSaveData.sailorCount;
					userSaveData.SetSailorLevel (sailorIdx, 1);
					userSaveData.SaveData();
					AddSailor();
					UpdateSailorCountLabel ();
					m_sailorPage.BuySailor (sailorIdx);
					CheckConfirmIcon(ConfirmIndex.PORT);

					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX(string.Format("HIRING_CREW{0}", sailorIdx));
				}
				else
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (47);
				}
			}
		} else if (sailorLevel < 9) {
			if (sailorIdx > 0 && sailorIdx < 8) {
				if (userSaveData.diamond >= upPrice) {
					ChangeUserDiamond(upPrice * -1);
					userSaveData.SetSailorLevel (sailorIdx, sailorLevel + 1);
					userSaveData.SaveData();
					UpdateSailor(sailorIdx, userSaveData.GetSailorLevel(sailorIdx));
					m_sailorPage.UpgradeSailor (sailorIdx);
					CheckConfirmIcon(ConfirmIndex.PORT);

					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
				}
				else
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (47);
				}
			}
		}
	}

	/// <summary>
	/// Finds the sailor's seat through m_sailorSpot and updates the Sailor component there. Sailors
	/// with no recorded seat are skipped.
	/// </summary>
	private void UpdateSailor(int sailorIdx, int level) {

		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();

				int seatIndex = GetSailorSpot(sailorIdx);
				if (seatIndex >= 0)
				{
					if (shipData.BasicSeat[seatIndex].transform.childCount > 0)
					{
						GameObject sailorRoot = shipData.BasicSeat[seatIndex].transform.GetChild(0).gameObject;
						if (sailorRoot)
						{
							Sailor sailor = sailorRoot.GetComponent<Sailor>();
							sailor.SetSailorLevel(sailorIdx, level);
						}
					}
				}
			}
		}


	}

	/// <summary>
	/// A sum that wraps past long.MaxValue becomes a large unsigned value when cast, and the
	/// balance is then clamped to long.MaxValue. The sailor and gear badges are rechecked because
	/// both depend on gold.
	/// </summary>
	public void ChangeUserGold(long value) {

		if ((ulong)(userSaveData.gold + value) < long.MaxValue)
			userSaveData.gold += value;
		else
			userSaveData.gold = long.MaxValue;

		CheckConfirmIcon(ConfirmIndex.PORT);
		CheckConfirmIcon(6);

		StartCoroutine("DisplayGoldUpdate");
	}

	/// <summary>
	/// Uses the same clamp at int.MaxValue. No badge depends on diamonds, so none is rechecked
	/// here.
	/// </summary>
	public void ChangeUserDiamond(int value) {

		if ((uint)(userSaveData.diamond + value) < int.MaxValue)
			userSaveData.diamond += value;
		else
			userSaveData.diamond = int.MaxValue;
		
		StartCoroutine("DisplayDiamondUpdate");
	}

	/// <summary>
	/// The black-pearl balance is clamped the same way, and the captain badge is rechecked because
	/// captain upgrades can cost black pearls.
	/// </summary>
	public void ChangeUserBlackPearl(int value) {

		if ((uint)(userSaveData.blackPearl + value) < int.MaxValue)
			userSaveData.blackPearl += value;
		else
			userSaveData.blackPearl = int.MaxValue;
		
		CheckConfirmIcon(3);
		StartCoroutine("DisplayBlackPearlUpdate");
	}

	/// <summary>
	/// The custom format "##,#" prints an empty string for zero, so values of zero or below use
	/// ToString instead.
	/// </summary>
	public void UpdateUserGold() {
		
		if(m_displayGold > 0)
			m_goldLabel.text = string.Format ("{0:##,#}", m_displayGold);
		else
			m_goldLabel.text = m_displayGold.ToString ();
	}

	public void UpdateUserDiamond() {

		if(m_displayDiamond > 0)
			m_diamondLabel.text = string.Format ("{0:##,#}", m_displayDiamond);
		else
			m_diamondLabel.text = m_displayDiamond.ToString ();
	}

	public void UpdateUserBlackPearl() {

		if(m_displayBlackPearl > 0)
			m_blackPearlLabel.text = string.Format ("{0:##,#}", m_displayBlackPearl);
		else
			m_blackPearlLabel.text = m_displayBlackPearl.ToString ();
	}

	/// <summary>
	/// The labels show whole percentages. For example, 1400 fish with a limit of 2000 show 70%.
	/// Checking menu 1 refreshes both full-storage badges.
	/// </summary>
	private void UpdateMenuLabel() {
		float fishPercent = m_fishCount / (float)m_fishLimit * 100f;
		float storagePercent = m_matCount / (float)m_matLimit * 100f;

		m_menuRoot.m_FishLabel.text = string.Format("{0:0}%", fishPercent);
		m_menuRoot.m_MatLabel.text = string.Format("{0:0}%", storagePercent);

        CheckConfirmIcon(1);
	}

	/// <summary>
	/// Sums the levels of captain abilities 1–11. CaptainUpgradeBtn uses the total in a retention
	/// key.
	/// </summary>
	private int UpdateCaptainLabel() {
		int totalLevel = 0;
		for (int idx = 1 ; idx < 12 ; ++idx)
		{
			totalLevel += userSaveData.GetCaptainLevel (idx);
		}
		
		m_menuRoot.m_CaptainLabel.text = string.Format("LV.{0}", totalLevel);

		return totalLevel;
	}

	private void UpdateShipLevelLabel() {
		m_menuRoot.m_ShipLabel.text = string.Format("LV.{0}", userSaveData.shipLevel);

		
	}

	private void UpdateSailorCountLabel() {
		m_menuRoot.m_SailorLabel.text = userSaveData.sailorCount.ToString();
	}

	/// <summary>
	/// Maps item 1 to fishery, 2 to storage, 3 to fishnet and 4 to bait. Any other index returns 0,
	/// and SetItemLevel ignores it.
	/// </summary>
	public int GetItemLevel (int idx) {
		switch (idx) {
		case 1:
			return userSaveData.fisheryLevel;
		case 2:
			return userSaveData.storageLevel;
		case 3:
			return userSaveData.fishnetLevel;
		case 4:
			return userSaveData.baitLevel;
		}
		
		return 0;
	}

	public void SetItemLevel (int idx, int level) {
		switch (idx) {
		case 1:
			userSaveData.fisheryLevel = level;
			break;
		case 2:
			userSaveData.storageLevel = level;
			break;
		case 3:
			userSaveData.fishnetLevel = level;
			break;
		case 4:
			userSaveData.baitLevel = level;
			break;
		}
	}

	/// <summary>
	/// A null key for the next level means the item is already at its top level, and the call does
	/// nothing. The gold price takes the captain GOLD discount and the material count the COLLECT
	/// discount; for example, 200 materials at 25 become 150.
	/// </summary>
	public void ItemUpgradeGoldBtn(int itemIdx) {
		int itemLevel = GetItemLevel(itemIdx);

		string itemKey = ItemUpgradeTable.key(itemIdx, itemLevel + 1);
		if (itemKey == null)
			return;
		
		int captainLevel = userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
		int captainValue = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, captainLevel);
		long nValue = ItemUpgradeTable.upgradGold(itemIdx, itemLevel + 1) - (long)(ItemUpgradeTable.upgradGold(itemIdx, itemLevel + 1) / 100f * captainValue);
		int reMat = ItemUpgradeTable.requireMaterialsIdx(itemIdx, itemLevel + 1);

		int captainLevel2 = userSaveData.GetCaptainLevel(CaptainIndex.COLLECT);
		int captainValue2 = CaptainUpgradeTable.valueX(CaptainIndex.COLLECT, captainLevel2);
		int reMatCount = ItemUpgradeTable.requireMaterialsValue(itemIdx, itemLevel + 1);
		reMatCount -= (int)(reMatCount / 100f * captainValue2);

		if (userSaveData.gold >= nValue && m_materialsList[reMat] >= reMatCount) {
			ChangeUserGold(nValue * -1);
			SetItemLevel(itemIdx, itemLevel + 1);
			m_materialsList[reMat] -= reMatCount;
			SaveStorageData ();
			userSaveData.SaveData();
			m_goodsPage.UpdateCell (itemIdx);
			CheckConfirmIcon(6);

			// Fishery and storage change the limits, so the limits and labels are recomputed. Net
			// and bait change crew output, so crew levels are reloaded.
			switch (itemIdx) {
			case 1:
			case 2:
				CheckStorageLimit();
				UpdateMenuLabel ();
				break;
			case 3:
			case 4:
				SetSailorFishnetLevel();
				break;
			}

			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
		} else {
			
			// Gold is checked first, so when both gold and materials fall short the player sees
			// tip 41.
			if (userSaveData.gold < nValue)
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
				
				Singleton<GameTip>.instance.TipSetup (41);
			}
			else if (m_materialsList[reMat] < reMatCount)
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
				
				Singleton<GameTip>.instance.TipSetup (42);
			}
		}
	}

	/// <summary>
	/// Opens the ask popup with kind 3 when affordable; nothing is spent here.
	/// </summary>
	public void ItemUpgradeDiamondBtn(int itemIdx) {
		int itemLevel = GetItemLevel(itemIdx);
		
		string itemKey = ItemUpgradeTable.key(itemIdx, itemLevel + 1);
		if (itemKey == null)
			return;
		
		int upPrice = ItemUpgradeTable.upgradDiamond(itemIdx, itemLevel + 1);
		
		if (userSaveData.diamond >= upPrice) {
			
			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();

			if( !m_buyAskPopup.gameObject.activeSelf)
				NGUITools.SetActive(m_buyAskPopup.gameObject, true );
			
			m_buyAskPopup.Open(3, itemIdx, upPrice);

		} else {
			
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
			
			Singleton<GameTip>.instance.TipSetup (47);
		}
	}

	/// <summary>
	/// The diamond upgrade skips the material cost entirely. The follow-up steps match the gold
	/// upgrade.
	/// </summary>
	public void ItemUpgradeDiamondBtn2(int itemIdx) {
		int itemLevel = GetItemLevel(itemIdx);
		
		string itemKey = ItemUpgradeTable.key(itemIdx, itemLevel + 1);
		if (itemKey == null)
			return;
		
		int upPrice = ItemUpgradeTable.upgradDiamond(itemIdx, itemLevel + 1);
		
		if (userSaveData.diamond >= upPrice) {
			ChangeUserDiamond(upPrice * -1);
			SetItemLevel(itemIdx, itemLevel + 1);
			userSaveData.SaveData();
			m_goodsPage.UpdateCell (itemIdx);
			CheckConfirmIcon(6);
			
			switch (itemIdx) {
			case 1:
			case 2:
				CheckStorageLimit();
				UpdateMenuLabel ();
				break;
			case 3:
			case 4:
				SetSailorFishnetLevel();
				break;
			}
			
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
		} else {
			
			if( !m_sfxOff )
				Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
			
			Singleton<GameTip>.instance.TipSetup (47);
		}
	}

	/// <summary>
	/// An ability is paid in black pearls when its table price in them is positive, and in diamonds
	/// otherwise. Only the black-pearl path reports retention keys and refreshes the black-pearl
	/// label at once. Only the diamond path rechecks the captain badge and applies effects: ability
	/// 1 to map speed, 2 to crew levels and 9 to the sailor page.
	/// </summary>
	public void CaptainUpgradeBtn(int abilityIdx) {
		int abilityLevel = userSaveData.GetCaptainLevel(abilityIdx);

		string abilityKey = CaptainUpgradeTable.key(abilityIdx, abilityLevel + 1);
		if (abilityKey == null)
			return;

		int upBlackPearl = CaptainUpgradeTable.upgradBlackPearl (abilityIdx, abilityLevel + 1);
		int upDiamond = CaptainUpgradeTable.upgradDiamond (abilityIdx, abilityLevel + 1);

		if (upBlackPearl > 0) {
			if (userSaveData.blackPearl >= upBlackPearl) {
				ChangeUserBlackPearl(upBlackPearl * -1);
				userSaveData.SetCaptainLevel(abilityIdx, abilityLevel + 1);
				userSaveData.SaveData();
				UpdateUserBlackPearl ();
				m_captainPage.UpdateCell (abilityIdx);
				int captainTotalLevel = UpdateCaptainLabel ();

				string retentionKey = string.Format("abilityIdx_{0}_level_{1}", abilityIdx, abilityLevel + 1);
				Singleton<IGAWorksManager>.instance.Retention(retentionKey);

				retentionKey = string.Format("captain_level_{0}", captainTotalLevel);
				Singleton<IGAWorksManager>.instance.Retention(retentionKey);

				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
			} else {
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
				
				Singleton<GameTip>.instance.TipSetup (44);
			}
		} else {
			if (userSaveData.diamond >= upDiamond) {
				ChangeUserDiamond(upDiamond * -1);
				userSaveData.SetCaptainLevel(abilityIdx, abilityLevel + 1);
				userSaveData.SaveData();
				m_captainPage.UpdateCell (abilityIdx);
				UpdateCaptainLabel ();
				CheckConfirmIcon(3);
				
				switch (abilityIdx) {
				case 1:
					m_mapUI.AddSpeedSetup();
					break;
				case 2:
					SetSailorFishnetLevel();
					break;
				case 3:
					break;
				case 4:
					break;
				case 5:
					break;
				case 6:
					break;
				case 7:
					break;
				case 8:
					break;
				case 9:
					m_sailorPage.SailorAllUpdate();
					break;
                case 10:
                    break;
                case 11:
                    break;
                }
				
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
			} else {
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
				
				Singleton<GameTip>.instance.TipSetup(47);
			}
		}
	}

	/// <summary>
	/// Only the next ship level, and only if it exists in the table, can be bought. The materials
	/// are taken from the array before SaveStorageData copies it into the save.
	/// </summary>
	public void ShipBuyGoldBtn(int shipLevel) {
		if (userSaveData.shipLevel + 1 == shipLevel && ShipTable.key(shipLevel) != null) {

			int captainLevel = userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
			int captainValue = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, captainLevel);

			long buyPrice = ShipTable.buyGold(shipLevel) - (long)(ShipTable.buyGold(shipLevel) / 100f * captainValue);
			int reMat = ShipTable.requireMaterialsIdx(shipLevel);

			int captainLevel2 = userSaveData.GetCaptainLevel(CaptainIndex.COLLECT);
			int captainValue2 = CaptainUpgradeTable.valueX(CaptainIndex.COLLECT, captainLevel2);
			int reMatCount = ShipTable.requireMaterialsValue(shipLevel);
			reMatCount -= (int)(reMatCount / 100f * captainValue2);
			
			if (userSaveData.gold >= buyPrice && m_materialsList[reMat] >= reMatCount) {
				ChangeUserGold(buyPrice * -1);
				m_materialsList[reMat] -= reMatCount;
				userSaveData.shipLevel = shipLevel;
				userSaveData.useShipLevel = shipLevel;
				// AddShip moves the crew onto the new ship before SetSailorFishnetLevel, so the
				// level refresh reaches the crew at their new seats.
				AddShip(userShip, userSaveData.useShipLevel);
				SaveStorageData();
				userSaveData.SaveData();
				UpdateShipLevelLabel();
				m_shipPage.ShipUseAllUpdate();
				SetSailorFishnetLevel();
				m_mapUI.ShipChange(shipLevel);
				CheckConfirmIcon(ConfirmIndex.SHIP);

				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("UPGRADE");

				// Unless the player has already reviewed, the review popup opens on reaching ship
				// 5 or 8.
				if( shipLevel == 5
					&& !userSaveData.reviewOk
					&& !m_reviewPopup.gameObject.activeSelf)
				{
					m_reviewPopup.Open();
					NGUITools.SetActive(m_reviewPopup.gameObject, true );
				}

				if( shipLevel == 8
					&& !userSaveData.reviewOk
					&& !m_reviewPopup.gameObject.activeSelf)
				{
					m_reviewPopup.Open();
					NGUITools.SetActive(m_reviewPopup.gameObject, true );
				}

			} else {

				if (userSaveData.gold < buyPrice)
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (41);
				}
				else if (m_materialsList[reMat] < reMatCount)
				{
					if( !m_sfxOff )
						Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

					Singleton<GameTip>.instance.TipSetup (42);
				}
			}
		}
	}

	/// <summary>
	/// Opens the ask popup with kind 2 and the level and price; nothing is spent here.
	/// </summary>
	public void ShipBuyDiamondBtn(int shipLevel) {

		if (userSaveData.shipLevel + 1 == shipLevel && ShipTable.key(shipLevel) != null)
		{
			int buyPrice = ShipTable.buyDiamond(shipLevel);
			if (userSaveData.diamond >= buyPrice)
			{
				if( !m_sfxOff )
					SoundManager.PlayButtonClickSound();

				if( !m_buyAskPopup.gameObject.activeSelf)
					NGUITools.SetActive(m_buyAskPopup.gameObject, true );
				
				m_buyAskPopup.Open(2, shipLevel, buyPrice);
			}
			else
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

				Singleton<GameTip>.instance.TipSetup (47);
			}
		}
	}

	/// <summary>
	/// The diamond purchase has no material cost. Its review popup opens at ship levels 5 and 10.
	/// </summary>
	public void ShipBuyDiamondBtn2(int shipLevel) {
		
		if (userSaveData.shipLevel + 1 == shipLevel && ShipTable.key(shipLevel) != null)
		{
			int buyPrice = ShipTable.buyDiamond(shipLevel);
			if (userSaveData.diamond >= buyPrice)
			{
				ChangeUserDiamond(buyPrice * -1);
				userSaveData.shipLevel = shipLevel;
				userSaveData.useShipLevel = shipLevel;
				AddShip(userShip, userSaveData.useShipLevel);
				userSaveData.SaveData();
				UpdateShipLevelLabel();
				m_shipPage.ShipUseAllUpdate();
				SetSailorFishnetLevel();
				m_mapUI.ShipChange(shipLevel);
				CheckConfirmIcon(ConfirmIndex.SHIP);
				
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("UPGRADE");

				if( shipLevel == 5
				   && !userSaveData.reviewOk
				   && !m_reviewPopup.gameObject.activeSelf)
				{
					m_reviewPopup.Open();
					NGUITools.SetActive(m_reviewPopup.gameObject, true );
				}

				if( shipLevel == 10
				   && !userSaveData.reviewOk
				   && !m_reviewPopup.gameObject.activeSelf)
				{
					m_reviewPopup.Open();
					NGUITools.SetActive(m_reviewPopup.gameObject, true );
				}
			}
			else
			{
				if( !m_sfxOff )
					Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");

				Singleton<GameTip>.instance.TipSetup (47);
			}
		}
	}

	/// <summary>
	/// Switches to any owned ship other than the current one and keeps shipLevel unchanged, so a
	/// higher ship can be picked again later.
	/// </summary>
	public void ShipStanbyBtn(int shipLevel) {
		if (shipLevel != userSaveData.useShipLevel && shipLevel <= userSaveData.shipLevel) {
			userSaveData.useShipLevel = shipLevel;
			AddShip(userShip, userSaveData.useShipLevel);
			userSaveData.SaveData();
			m_shipPage.ShipUseAllUpdate();
			m_mapUI.ShipChange(shipLevel);

			if( !m_sfxOff )
				SoundManager.PlayButtonClickSound();
		}
	}

	/// <summary>
	/// Can be negative. For example, when potion 4 ends the limit drops while the stored fish stay.
	/// </summary>
	public int GetFisheryRemainingSpace() {
		return m_fishLimit - m_fishCount;
	}
	
	public int GetStorageRemainingSpace() {
		return m_matLimit - m_matCount;
	}

	public void NextPort() {
		m_mapUI.NextPort(userSaveData.targetPort);
		m_worldMap.PortUpdate ();
	}

	public int GetPortData(int portIdx) {
		return userSaveData.GetPortData (portIdx);
	}

	/// <summary>
	/// Returns the tickets left after using one, or −1 when there were none; the save is written
	/// only when a ticket is used.
	/// </summary>
	public int UseGameTicket() {
		if (userSaveData.ticket > 0) {
			--userSaveData.ticket;
			userSaveData.SaveData ();
			return userSaveData.ticket;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Type 1 grants gold, 2 diamonds and 3 black pearls. Any other type only saves.
	/// </summary>
	public void RewardMinigame(int gainType, int gainAmount) {

		switch (gainType) {
		case 1:
			ChangeUserGold(gainAmount);
			break;
		case 2:
			ChangeUserDiamond(gainAmount);
			break;
		case 3:
			ChangeUserBlackPearl(gainAmount);
			break;
		}

		userSaveData.SaveData();
	}

	public void JailBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		m_Jail.Open();
	}

	/// <summary>
	/// Ignored while a battle is open. Otherwise it remembers the monster for MonsterEventBtn and
	/// starts the countdown that the tick uses to hide the alert.
	/// </summary>
	public void MonsterEventSignal(int monsterIdx) {
		if (m_uiBattle.activeSelf)
			return;

		m_monsterIdx = monsterIdx;

		m_monsterEventTime = 8;
		NGUITools.SetActive(m_monsterEventObj, true);
		m_monsterEventLabel.text = MonsterTable.rating(monsterIdx).ToString();
	}

	/// <summary>
	/// The countdown keeps running after the battle starts. When it ends, the tick only repeats the
	/// hide and sound stop already done here.
	/// </summary>
	public void MonsterEventBtn() {

		NGUITools.SetActive(m_monsterEventObj, false);
		NGUITools.SetActive(m_uiBattle, true);
		m_Battle.InitBattle(m_monsterIdx);

		Singleton<SoundManager>.instance.StopLoopSFX("MONSTER_ALERT");
	}

	/// <summary>
	/// Picks a sailor from 1 to sailorCount, since the integer Random.Range excludes its maximum,
	/// so the captain (0) is never chosen.
	/// </summary>
	public void GoldFishEventSignal(int fishWeight) {

		if (userSaveData.sailorCount < 1)
			return;

		int sailorIdx = Random.Range(1, userSaveData.sailorCount + 1);
		
		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();

				int seatIndex = GetSailorSpot(sailorIdx);
				if (seatIndex >= 0)
				{
					if (shipData.BasicSeat[seatIndex].transform.childCount > 0)
					{
						GameObject sailorRoot = shipData.BasicSeat[seatIndex].transform.GetChild(0).gameObject;
						if (sailorRoot)
						{
							Sailor sailor = sailorRoot.GetComponent<Sailor>();
							sailor.SetGoldFish(fishWeight);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// In mode 2 an occupied seat cancels the call. In other modes an occupant whose m_Experience
	/// is false also cancels it, and one whose m_Experience is true is replaced. Mode 1 recomputes
	/// the limits because each hero raises the fish limit by 20%.
	/// </summary>
	public void AddHero(int heroIdx, int mode) {

		Debug.Log("heroIdx = " + heroIdx);
		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();

				if (shipData.BigSeat[heroIdx - 1].transform.childCount > 0) {
					if (mode == 2)
					{
						Debug.Log("AddHero(); 이미 있어서 취소.");
						return;
					}

					GameObject heroRoot = shipData.BigSeat [heroIdx - 1].transform.GetChild (0).gameObject;
					if (heroRoot) {

						BigHero bigcrew = heroRoot.GetComponent<BigHero>();
						if (!bigcrew.m_Experience) {
							Debug.Log("AddHero(); 실사용 모험가가 이미 있어서 취소.");
							return;
						}

						NGUITools.Destroy (heroRoot);
					}
				}
				
				m_heroCreator.CreateHero(shipData.BigSeat[heroIdx - 1], heroIdx, mode);
				AdjustDepth (shipData.BigSeat [heroIdx - 1].transform, 2400 -((heroIdx - 1) * 100));

				if (mode == 1) {
					CheckStorageLimit ();
					UpdateMenuLabel ();
					m_goodsPage.UpdateCell (1);
				}
			}
		}
	}

	/// <summary>
	/// Makes up to ten random picks among pets 1–4. With a single free slot each pick hits it with
	/// chance 1/4, so all ten miss about 5.6% of the time, and the tick then waits another full
	/// interval.
	/// </summary>
	public void RandomPet() {
		if (userSaveData.GetPetCount() >= 4)
			return;

		for (int i = 0;i < 10;++i) {
			int iRandomPet = Random.Range(1, 5);
			if( !userSaveData.GetPetData(iRandomPet) )
			{
				AddPet(iRandomPet, 2);
				m_randomPet = true;
				return;
			}
		}
	}

	/// <summary>
	/// Uses the same occupancy rules as AddHero. Mode 1 creates a full pet; any other mode calls
	/// ExperiencePet.
	/// </summary>
	public void AddPet(int petIdx, int mode) {
		if (userShip.transform.childCount > 0) {
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot) {

				if (m_petPosition.PetSeat [petIdx - 1].transform.childCount > 0) {
					if (mode == 2) {
						Debug.Log("AddPet(); 이미 있어서 취소.");
						return;
					}

					GameObject petRoot = m_petPosition.PetSeat [petIdx - 1].transform.GetChild (0).gameObject;
					if (petRoot) {

						Pet pet = petRoot.GetComponent<Pet>();
						if (!pet.m_Experience) {
							Debug.Log("AddPet(); 실사용 펫이 이미 있어서 취소.");
							return;
						}

						NGUITools.Destroy (petRoot);
					}
				}
				
				GameObject petObj = m_petCreator.CreatePet(m_petPosition.PetSeat[petIdx-1], petIdx);


				Pet petInfo = petObj.GetComponent<Pet>();

				if ( mode == 1 ) {
					petInfo.Create( false );
				} else {
					petInfo.ExperiencePet();
				}
				
				petObj.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
				AdjustDepth(m_petPosition.PetSeat[petIdx-1].transform, 5000 + (petIdx * 100));
			}
		}
	}

	/// <summary>
	/// Grants a fixed amount through the normal clamp, badge and display path.
	/// </summary>
	public void AddGoldTest() {
		ChangeUserGold(100000000);
	}

	public void AddJemTest() {
		ChangeUserDiamond(10000);
	}

	public void AddBlackPearlTest() {
		ChangeUserBlackPearl(1000000);
	}

	/// <summary>
	/// Adds straight to the material array and total without saving; the save data picks it up on
	/// the next SaveStorageData.
	/// </summary>
	public void AddMatTest() {
		m_materialsList[1] += 1000;
		m_matCount += 1000;
		
		if (m_currentPage == GameConfig.UiPage.Materials)
		{
			m_materialsPage.MatNumberUpdate(1);
			m_materialsPage.AddMatEffect(1);
		}

		CheckConfirmIcon(6);
	}


	/// <summary>
	/// Each popup button opens its popup only if it is closed, so repeated presses do not run Open
	/// again.
	/// </summary>
	public void SetupMenuBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_PopupMenu.gameObject.activeSelf)
		{
			NGUITools.SetActive(m_PopupMenu.gameObject, true);
			m_PopupMenu.Open();
		}
	}

	public void DailyBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_dailyRewardPopup.gameObject.activeSelf)
		{
			NGUITools.SetActive(m_dailyRewardPopup.gameObject, true);
			m_dailyRewardPopup.Open();
			
		}
	}

	public void AchieveBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_AchievementPopup.gameObject.activeSelf)
		{
			NGUITools.SetActive(m_AchievementPopup.gameObject, true);
			m_AchievementPopup.Open();
		}
	}

	public void StoneShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		// Unlike the other buttons, this one calls OpenRebirth even when the popup is already
		// active.
		if(!m_rebirthPopup.gameObject.activeSelf)
			NGUITools.SetActive(m_rebirthPopup.gameObject, true);

		m_rebirthPopup.OpenRebirth();
	}
	
	/// <summary>
	/// The shop buttons share one shop object and pass a tab number to ShopOpen. The tab is applied
	/// only when the shop was closed.
	/// </summary>
	public void GoldShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(5);
		}
		
	}
	
	public void DiaShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(6);
		}
		
	}

	public void HeroShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(2);
		}
		
	}

	public void PetShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(3);
			m_randomPet = false;
		}
		
	}

	public void PotionBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(4);
		}
		
	}

	public void ShopBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if(!m_uiShopObj.activeSelf)
		{
			NGUITools.SetActive(m_uiShopObj, true);
			m_uiShop.ShopOpen(1);
		}
		
	}

	/// <summary>
	/// Purchases item 17, and only while the shop is open.
	/// </summary>
	public void BuyPackage() {

		if(m_uiShopObj.activeSelf)
			m_uiShop.Purchase(17);
	}

	public void FullPopupAdsOpen() {
		if (!m_fullPopupAds.gameObject.activeSelf)
			NGUITools.SetActive(m_fullPopupAds.gameObject, true);
	}

	public void WorldMapOpenBtn() {

		if( !m_sfxOff )
			SoundManager.PlayButtonClickSound();

		if( !m_worldMapObj.activeSelf)
		{
			NGUITools.SetActive(m_worldMapObj, true);
			m_worldMap.Open();
		}

	}

	/// <summary>
	/// The flag changes AddGoods quest counting and keeps PlayBGM from changing the music. The mode
	/// is passed to every seated sailor and hero, but not to pets.
	/// </summary>
	public void ChangeDolphinMode(bool on) {
		
		m_dolphinMode = on;
		
		if (userShip.transform.childCount > 0)
		{
			GameObject shipRoot = userShip.transform.GetChild(0).gameObject;
			if (shipRoot)
			{
				ShipInfo shipData = shipRoot.GetComponent<ShipInfo>();
				
				for (int idx = 0; idx < 8; ++idx)
				{
					if (shipData.BasicSeat[idx].transform.childCount > 0)
					{
						GameObject root = shipData.BasicSeat[idx].transform.GetChild(0).gameObject;
						if (root)
						{
							Sailor sailor = root.GetComponent<Sailor>();
							sailor.DolphinMode(on);
						}
					}
				}
				
				for (int idx = 0; idx < 5; ++idx)
				{
					if (shipData.BigSeat[idx].transform.childCount > 0)
					{
						GameObject root = shipData.BigSeat[idx].transform.GetChild(0).gameObject;
						if (root)
						{
							BigHero hero = root.GetComponent<BigHero>();
							hero.DolphinMode(on);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each frame adds the largest power of ten that is strictly below the remaining gap. For
	/// example, a gap of 2345 takes 2 steps of 1000, 3 of 100, 4 of 10 and 5 of 1, which is 14
	/// frames. A drop in the balance is shown at once. The label uses font size 40 while counting
	/// and 36 when done.
	/// </summary>
	private IEnumerator DisplayGoldUpdate() {

		while (m_displayGold != userSaveData.gold)
		{
			if (m_displayGold < userSaveData.gold)
			{
				long gap = userSaveData.gold - m_displayGold;
				if (gap > 100000000000)
				{
					if (gap > 1000000000000000000)
						m_displayGold += 1000000000000000000;
					else if (gap > 100000000000000000)
						m_displayGold += 100000000000000000;
					else if (gap > 10000000000000000)
						m_displayGold += 10000000000000000;
					else if (gap > 1000000000000000)
						m_displayGold += 1000000000000000;
					else if (gap > 100000000000000)
						m_displayGold += 100000000000000;
					else if (gap > 10000000000000)
						m_displayGold += 10000000000000;
					else if (gap > 1000000000000)
						m_displayGold += 1000000000000;
					else if (gap > 100000000000)
						m_displayGold += 100000000000;
				}
				else if (gap > 10000000000)
					m_displayGold += 10000000000;
				else if (gap > 1000000000)
					m_displayGold += 1000000000;
				else if (gap > 100000000)
					m_displayGold += 100000000;
				else if (gap > 10000000)
					m_displayGold += 10000000;
				else if (gap > 1000000)
					m_displayGold += 1000000;
				else if (gap > 100000)
					m_displayGold += 100000;
				else if (gap > 10000)
					m_displayGold += 10000;
				else if (gap > 1000)
					m_displayGold += 1000;
				else if (gap > 100)
					m_displayGold += 100;
				else if (gap > 10)
					m_displayGold += 10;
				else
					++m_displayGold;

				m_goldLabel.fontSize = 40;
				UpdateUserGold ();
			}
			else
			{
				m_displayGold = userSaveData.gold;
				m_goldLabel.fontSize = 40;
				UpdateUserGold ();
			}

			yield return new WaitForEndOfFrame();
		}

		m_goldLabel.fontSize = 36;
	}

	/// <summary>
	/// Uses the same stepping as gold, but with the largest step at 10^9.
	/// </summary>
	private IEnumerator DisplayDiamondUpdate() {
		
		while (m_displayDiamond != userSaveData.diamond)
		{
			if (m_displayDiamond < userSaveData.diamond)
			{
				long gap = userSaveData.diamond - m_displayDiamond;
				if (gap > 1000000000)
					m_displayDiamond += 1000000000;
				else if (gap > 100000000)
					m_displayDiamond += 100000000;
				else if (gap > 10000000)
					m_displayDiamond += 10000000;
				else if (gap > 1000000)
					m_displayDiamond += 1000000;
				else if (gap > 100000)
					m_displayDiamond += 100000;
				else if (gap > 10000)
					m_displayDiamond += 10000;
				else if (gap > 1000)
					m_displayDiamond += 1000;
				else if (gap > 100)
					m_displayDiamond += 100;
				else if (gap > 10)
					m_displayDiamond += 10;
				else
					++m_displayDiamond;

				m_diamondLabel.fontSize = 40;
				UpdateUserDiamond ();
			}
			else
			{
				m_displayDiamond = userSaveData.diamond;
				m_diamondLabel.fontSize = 40;
				UpdateUserDiamond ();
			}

			yield return new WaitForEndOfFrame();
		}

		m_diamondLabel.fontSize = 36;
	}

	/// <summary>
	/// Identical in shape to the diamond counter, working on the black-pearl balance and label.
	/// </summary>
	private IEnumerator DisplayBlackPearlUpdate() {
		
		while (m_displayBlackPearl != userSaveData.blackPearl)
		{
			if (m_displayBlackPearl < userSaveData.blackPearl)
			{
				long gap = userSaveData.blackPearl - m_displayBlackPearl;
				if (gap > 1000000000)
					m_displayBlackPearl += 1000000000;
				else if (gap > 100000000)
					m_displayBlackPearl += 100000000;
				else if (gap > 10000000)
					m_displayBlackPearl += 10000000;
				else if (gap > 1000000)
					m_displayBlackPearl += 1000000;
				else if (gap > 100000)
					m_displayBlackPearl += 100000;
				else if (gap > 10000)
					m_displayBlackPearl += 10000;
				else if (gap > 1000)
					m_displayBlackPearl += 1000;
				else if (gap > 100)
					m_displayBlackPearl += 100;
				else if (gap > 10)
					m_displayBlackPearl += 10;
				else
					++m_displayBlackPearl;
				
				m_blackPearlLabel.fontSize = 40;
				UpdateUserBlackPearl();
			}
			else
			{
				m_displayBlackPearl = userSaveData.blackPearl;
				m_blackPearlLabel.fontSize = 40;
				UpdateUserBlackPearl();
			}


			yield return new WaitForEndOfFrame();
		}

		m_blackPearlLabel.fontSize = 36;
	}

	/// <summary>
	/// Menus 1 and 2 both set the full-storage badges at icon slots 4 and 5. Menu 3 sets slot 0 for
	/// captain abilities 1–10 below level 20. SHIP sets slot 1, PORT slot 2 from the sailor page,
	/// and 6 slot 3 from the gear page.
	/// </summary>
	public void CheckConfirmIcon(int menu) {

		bool bActive = false;
		switch (menu)
        {
            case 1:
            case 2:
                float fishPercent = m_fishCount / (float)m_fishLimit * 100f;
                float storagePercent = m_matCount / (float)m_matLimit * 100f;

                // A badge appears at 100% or more, so it stays on when storage is over its limit.
                if (fishPercent >= 100)
                    SwitchConfirmIcon(4, true);
                else
                    SwitchConfirmIcon(4, false);

                if (storagePercent >= 100)
                    SwitchConfirmIcon(5, true);
                else
                    SwitchConfirmIcon(5, false);
                break;

            case 3:
                for (int i = 1; i < 11; ++i)
                {
                    int abilityLevel = userSaveData.GetCaptainLevel(i);
					m_captainPage.UpdateCellIcon(i); // Shows the ability row's upgrade icon when it can be upgraded

                    if (abilityLevel < 20)
                    {
                        int upBlackPearl = CaptainUpgradeTable.upgradBlackPearl(i, abilityLevel + 1);

                        if (upBlackPearl > 0)
                        {
                            // bActive is never reset inside the loop. Once any ability is
                            // affordable in black pearls, the badge stays on for the remaining
                            // abilities.
                            if (userSaveData.blackPearl >= upBlackPearl)
                            {
                                bActive = true;
                            }
                        }
                    }

                    SwitchConfirmIcon(0, bActive);
                }
                break;

            case ConfirmIndex.SHIP:
                int iNextShipno = userSaveData.shipLevel + 1;

                if (ShipTable.key(iNextShipno) != null)
                {
                    int captainLevel = userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
                    int captainValue = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, captainLevel);

                    // Next ship's gold price after the captain's discount
                    long buyPrice = ShipTable.buyGold(iNextShipno) - (long)(ShipTable.buyGold(iNextShipno) / 100f * captainValue);
                    int reMat = ShipTable.requireMaterialsIdx(iNextShipno);

                    int captainLevel2 = userSaveData.GetCaptainLevel(CaptainIndex.COLLECT);
                    int captainValue2 = CaptainUpgradeTable.valueX(CaptainIndex.COLLECT, captainLevel2);

					// Next ship's material count after the captain's discount
                    int reMatCount = ShipTable.requireMaterialsValue(iNextShipno);
                    reMatCount -= (int)(reMatCount / 100f * captainValue2);
                    
                    if (userSaveData.gold > buyPrice && m_materialsList[reMat] >= reMatCount)
                    {
                                bActive = true;
                    }
                }

                // With no next ship bActive stays false, so the badge goes off.
                SwitchConfirmIcon(1, bActive);
                break;

            case ConfirmIndex.PORT:
                bActive = m_sailorPage.UpdateCellIcon();
                SwitchConfirmIcon(2, bActive);
                break;

            case 6:
                bActive = m_goodsPage.UpdateCellIcon();
                SwitchConfirmIcon(3, bActive);
                break;

            default:
                break;
        }
	}

	/// <summary>
	/// Turning a badge on resets its y to 27 and starts a looping jump only if DOComplete finished
	/// no running tween. Turning it off kills its tweens first, so the next time it is shown it
	/// starts a fresh jump from the reset spot.
	/// </summary>
	private void SwitchConfirmIcon(int pos, bool on) {
		if (on) {
			if (!m_confirmIcon[pos].activeSelf) {
				NGUITools.SetActive(m_confirmIcon[pos], true);
				m_confirmIcon[pos].transform.localPosition = new Vector3(m_confirmIcon[pos].transform.localPosition.x, 27);
				
				if( m_confirmIcon[pos].transform.DOComplete() == 0 )
					m_confirmIcon[pos].transform.DOLocalJump(m_confirmIcon[pos].transform.localPosition, 10f, 1, 0.5f).SetLoops(-1);
			}
		} else {
			if (m_confirmIcon[pos].activeSelf) {

				m_confirmIcon[pos].transform.DOKill();
				NGUITools.SetActive(m_confirmIcon[pos], false);
			}
		}
	}

	public void FishQuestIcon() {
		m_fishsalePage.QuestIcon(userSaveData.questFishIdx);
	}

	/// <summary>
	/// Does nothing in dolphin mode. In rain, map theme 2 plays the snow track instead of the rain
	/// track.
	/// </summary>
	public void PlayBGM() {

		if (m_dolphinMode)
			return;

		if (m_mapUI.m_weatherRain)
		{
			if (m_mapUI.m_bgDay.m_Thema == 2)
				Singleton<SoundManager>.instance.PlayBGM("SNOW_BGM");
			else
				Singleton<SoundManager>.instance.PlayBGM("RAIN_BGM");
		}
		else
		{
			Singleton<SoundManager>.instance.PlayBGM("GAME_BGM");
		}
	}

	/// <summary>
	/// The save record that every balance, level and timer in this class reads and writes.
	/// </summary>
	[SerializeField] public UserSaveData userSaveData;
	
	public GameObject nguiRoot;
	public GameObject userShip;

	public GameObject m_catchFishMain;
	public GameObject m_catchFishEffect;
	
	/// <summary>
	/// Rotating pools filled by Init from the children of m_catchFishMain and m_catchFishEffect.
	/// </summary>
	private Queue<GameObject> m_catchFishQueue = new Queue<GameObject>();
	private Queue<GameObject> m_catchFishEffectQueue = new Queue<GameObject>();
	
	private ShipCreator m_shipCreator;
	private SailorCreator m_sailorCreator;
	private HeroCreator m_heroCreator;
	private PetCreator m_petCreator;
	
	/// <summary>
	/// Sailor number (0 = captain) mapped to basic seat index; it is kept in step with seat changes
	/// by InitSailor and AddSailor.
	/// </summary>
	private Dictionary<int, int> m_sailorSpot = new Dictionary<int, int>();
	
	private int m_fishLimit;
	private int m_fishCount;
	/// <summary>
	/// Sized 28 so that fish indices 1–27 can be used directly; index 0 is not used.
	/// m_materialsList does the same for materials 1–15.
	/// </summary>
	private int[] m_fishList = new int[28];
	private int m_matLimit;
	private int m_matCount;
	private int[] m_materialsList = new int[16];
	
	[SerializeField] private UILabel m_goldLabel;
	[SerializeField] private UILabel m_diamondLabel;
	[SerializeField] private UILabel m_blackPearlLabel;

	[SerializeField] private MapUI m_mapUI;
	[SerializeField] private GameObject m_worldMapObj;
	[SerializeField] private WorldMap m_worldMap;
	
	private GameConfig.UiPage m_currentPage;
	[SerializeField] private MenuRoot m_menuRoot;
	
	[SerializeField] private GameObject m_fishsalePageObj;
	[SerializeField] private FishsalePage m_fishsalePage;
	[SerializeField] private GameObject m_materialsPageObj;
	[SerializeField] private MaterialsPage m_materialsPage;
	[SerializeField] private GameObject m_sailorPageObj;
	[SerializeField] private SailorPage m_sailorPage;
	[SerializeField] private GameObject m_goodsPageObj;
	[SerializeField] private GoodsPage m_goodsPage;
	[SerializeField] private GameObject m_captianPageObj;
	[SerializeField] private CaptainPage m_captainPage;
	[SerializeField] private GameObject m_shipPageObj;
	[SerializeField] private ShipPage m_shipPage;

	[SerializeField] private GameObject[] m_confirmIcon;
	[SerializeField] private GameObject m_potionIcon;
	[SerializeField] private GameObject m_dailyIcon;

	[SerializeField] private GameObject m_uiPort;
	[SerializeField] private PortInCenter m_uiPortIn;

	[SerializeField] private GameObject m_uiJail;
	[SerializeField] private JailPage m_Jail;

	[SerializeField] private GameObject m_uiBattle;
	[SerializeField] private BattleUI m_Battle;
	
	[SerializeField] private GameObject m_monsterEventObj;
	[SerializeField] private UILabel m_monsterEventLabel;
	private MonsterEvent m_monsterEvent;
	private int m_monsterIdx;
	
	[SerializeField] private PopupMenu m_PopupMenu;
	[SerializeField] private AchievementsPopup m_AchievementPopup;

	[SerializeField] private BuyAskPopup m_buyAskPopup;

	[SerializeField] private DailyRewardPopup m_dailyRewardPopup;

	[SerializeField] private GameObject m_uiShopObj;
	[SerializeField] private StoreRoot m_uiShop;

	[SerializeField] private FullPopupAds m_fullPopupAds;

	[SerializeField] private QuestManager m_questManager;

	[SerializeField] private PetPosition m_petPosition;
	
	private float m_deltaTime = 0;
	private float m_monsterEventTime = 0;

	private float m_bigHeroTime = 0;

	/// <summary>
	/// Starts at 50 so the first potion and daily check comes about ten seconds after startup
	/// rather than a full minute.
	/// </summary>
	private float m_potionTime = 50f;


	/// <summary>
	/// The balances currently shown on the labels, which the Display* coroutines move toward the
	/// saved values.
	/// </summary>
	private long m_displayGold = 0;
	private long m_displayDiamond = 0;
	private long m_displayBlackPearl = 0;

	private bool m_dolphinMode = false;
	private bool m_initEnd = false;
	private bool m_tableLoadEnd = false;
	private bool m_loadingEnd = false;
	/// <summary>
	/// Whether potion 4 was active at the last tick, so the limits are recomputed only when that
	/// changes.
	/// </summary>
	private bool m_potion4_on = false;
	
	[SerializeField] private GameObject m_loadingObj;
	[SerializeField] private GameObject m_prologue;
	[SerializeField] private ReviewPopup m_reviewPopup;
	[SerializeField] private RebirthPopup m_rebirthPopup;
	[SerializeField] private TutorialManager m_tutoManager;

	[SerializeField] private GameObject m_DocsRoot;
	[SerializeField] private GameObject[] m_DocsLocalObj;

	[SerializeField] private GamePause m_gamePause;
	/// <summary>
	/// Set when the app goes to the background or Home is pressed. OnApplicationFocus reads it to
	/// decide whether to show the pause panel.
	/// </summary>
	public bool m_gamePauseOn = false;

	[SerializeField] private UILabel m_fpsLabel;
	private int m_fpsCount = 0;

	/// <summary>
	/// Start sets this to false for some system languages and leaves it true for the rest.
	/// </summary>
	public bool m_storyOff = true;
	public bool m_sfxOff = false;

	/// <summary>
	/// The random-pet timer counts one-second blocks. m_randomPet stays true after a random pet
	/// appears, which blocks another until the pet shop is opened.
	/// </summary>
	private int m_randomPetTime = 0;
	private bool m_randomPet = false;
}
