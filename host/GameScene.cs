// The "Game" scene: every object the scene holds, the serialized fields it sets, prefabs, button
// bindings and animator states. A partial class: each part of the scene is in its own file
// (GameScene.<Part>.cs), built in BuildAll before the generic filler (SceneTools.Fill) gives
// still-empty widget fields a child.
//
// Tap paths (tap PATH):
//   Game/UI/Menu/Btn_Captain, Btn_Ship, Btn_Fman, Btn_Gear, Btn_Fishsale, Btn_Mat   GameManager.MainMenuBtn(itself)
//   Game/UI/Top/GoldShopBtn, DiaShopBtn, StoneShopBtn, SetupMenuBtn                 GameManager
//   Game/UI/Map/WorldMapOpenBtn                                                     GameManager
//   Game/UI/Left/QuestBtn, GoldFishBtn, FishEventHelp                               QuestManager
//   Game/UI/Left/AchieveBtn, DailyBtn, PotionBtn                                    GameManager
//   Game/UI/Right/ShopBtn, HeroShopBtn, PetShopBtn, JailBtn                         GameManager
//   Game/UI/Right/BuyPackage (the sale button, while its countdown runs)            GameManager.ShopBtn
//   Game/UI/Popups/StoreRoot/StoreB1Root/BuyPackage (the sale package)              GameManager.BuyPackage
//   Game/UI/Right/FullAdsBtn, AddFishBtn                                            QuestManager
//   Game/UI/MonsterEventBtn                                                         GameManager (while a monster is signalled)
//   Game/UI/GamePotion/Potion1Btn .. Potion4Btn                                     GamePotion (while the potion is active)
//   Game/UI/Debug/AddGoldTest, AddJemTest, AddBlackPearlTest, AddMatTest            GameManager (the game's test buttons)
//   Game/UI/Pages/FishsalePage/FishAllSellBtn                                       GameManager
//   Game/UI/Pages/FishsalePage/m_scrollViewGrid/#N/FishSellBtn                      GameManager.FishSellBtn (bound by FishsaleCell)
//   Game/UI/Pages/SailorPage/m_uiScrollView/m_scrollViewGrid/N/SailorBuyGoldBtn, SailorBuyDiamondBtn
//                                                           (N = sailor index, 0 = the hire row; bound by SailorCell)
//   Game/UI/Popups/PopupMenu/OnClickBgm, OnClickSfx, OnGuideBtn, OnClickSave, OnClickLoad,
//                            OnClickPlatformLogin, OnClickPlatformLogout, Close
//   Game/UI/Popups/AchievementsPopup/m_GoogleBtn/OnClickGoogleRank, OnClickGoogleAchievements
//   Game/UI/Popups/AchievementsPopup/m_AppleBtn/OnClickAppleRank, OnClickAppleAchievements
//   Game/UI/Popups/AchievementsPopup/Close
//   Game/UI/Popups/BuyAskPopup/OkBtn, Close
//   Game/UI/Popups/MsgPopup/CloseBtn, Game/UI/Popups/MsgPopup2/CloseBtn
//   Game/UI/Popups/GameEndPopup/OkBtn, Close
//   Game/UI/Popups/GoldFishPopup/OkBtn, GoldFishCloseBtn                            QuestManager.GoldFishCloseBtn
//   Game/UI/Popups/QuestPopup/QuestAcceptBtn, QuestGainBtn, QuestAdGainBtn, QuestCloseBtn   QuestManager
//   Game/UI/Popups/RebirthPopup/NormalRebirthBtn, SuperRebirthBtn, CloseBtn
//   Game/UI/Popups/Prologue/Close
//   Game/UI/Popups/GamePause/GamePauseOff                                           GameManager
//   Game/UI/Popups/GuidePopup/Close, DailyRewardPopup/Close, ReviewPopup/cancelBtn
//   Game/UI/Popups/StoreRoot/B1_Btn .. B6_Btn, RestorePurchase, ShopClose
//   Game/UI/Popups/PortInCenter/MiniGameBtn, CloseBtn                               (after the arrival animation)
//   Game/UI/Popups/MiniGame/SpinBtn, AdSpinBtn, ResultPopupOpen (stop), m_ResultPopup/ResultPopupClose
//   Game/UI/Popups/ScenarioPopup/m_bookObj/Skip, Game/UI/Popups/ScenarioPopup/CloseBtn
//   Game/UI/Popups/WorldMap/ScenarioBtn, MapClose
//   Game/UI/Popups/ScenarioPage/LeftBtn, RightBtn, Close
//   Game/UI/Popups/BattleUI/EscapeBtn
//   Game/UI/Popups/JailPage/m_jailPanel/CloseBtn, m_jailPanel/CellN (N = 1..10, bound by JailPage)
//   Game/UI/Popups/JailPage/JailPopup/JailSellPopup/SellBtn, CloseSellPopupBtn,
//                                     JailPopup/JailBuyPopup/BuyBtn, CloseBuyPopupBtn
//   Game/UI/Sea/PetPosition/PetSeatN/PetN/m_petBody/PetBtn (pets 1, 3, 4; pet 2 rides on the
//     ship: Game/UI/Sea/UserShip/<ship>/PetSeat/Pet2/...), .../PetN/onExperienceBtn (trial pet),
//     .../PetN/m_petBody/CatchBalloon/m_FishBtn                                   Pet.onFishBtn (bound by Pet)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	/// <summary>Sizes of the arrays the filler creates, from what the code indexes.</summary>
	public readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
	{
		{ "MiniGame.m_ResultTextLabel", 3 },
		{ "Prologue.m_img", 3 },
		{ "RebirthPopup.m_rewardLabel", 16 },
	};

	/// <summary>Prefabs, marked with Engine.MarkPrefab once the scene is built.</summary>
	public readonly List<GameObject> prefabs = new List<GameObject>();

	public GameObject root, ui, sea, map, top, left, right, menu, pages, popups, effects;
	public GameObject loading, gameLoading, docs, userShip, catchFishMain, catchFishEffect;
	public GameManager gameManager;
	public UserSaveData userSaveData;
	public QuestManager questManager;
	public PopupManager popupManager;
	public CameraEffect cameraEffect;
	public MapUI mapUI;
	public MenuRoot menuRoot;
	public PetPosition petPosition;
	public GameObject[] confirmIcon = new GameObject[6];
	public GameObject potionIcon, dailyIcon, monsterEventObj, fishBtnObj, saleBtnObj;
	public GameObject requestIcon, rewardIcon;
	public UISlider questSlider, goldFishSlider, dolphinSlider;
	public UILabel monsterEventLabel;
	public UIAtlas atlas;
	public GameObject goldGainPrefab, rouletteGainPrefab;

	public static void Build()
	{
		new GameScene().BuildAll();
	}

	void BuildAll()
	{
		BuildManagers();
		BuildScreen();
		BuildPrefabs();
		BuildPages();
		BuildPopups();
		BuildVoyage();
		WireManagers();
		BuildCrew();
		BuildPageRows();
		BuildShop();
		BuildPopupButtons();

		List<GameObject> all = new List<GameObject> { root };
		all.AddRange(prefabs);
		Fill(all, arraySizes, prefabs);

		all = new List<GameObject> { root };
		all.AddRange(prefabs);
		foreach (GameObject go in all)
		{
			foreach (UISprite sprite in go.GetComponentsInChildren<UISprite>(true))
				sprite.atlas = atlas;
		}
		foreach (GameObject prefab in prefabs)
			Engine.MarkPrefab(prefab);
	}

	/// <summary>The managers: GameManager with UserSaveData, the table loader, QuestManager,
	/// PopupManager, the creators, the monster event and the camera effects.</summary>
	void BuildManagers()
	{
		root = Child(null, "Game");
		gameManager = root.AddComponent<GameManager>();
		userSaveData = Child<UserSaveData>(root, "IORoot");
		Child<TableLoader>(root, "TableLoader");
		questManager = Child<QuestManager>(root, "QuestManager");
		popupManager = Child<PopupManager>(root, "PopupManager");
		Child<MonsterEvent>(root, "MonsterEvent");

		// The effect is switched on by RebirthPopup when it starts it; the shader runs from the start.
		GameObject camera = Child(root, "Camera");
		cameraEffect = camera.AddComponent<CameraEffect>();
		cameraEffect.enabled = false;
		camera.AddComponent<CameraShader>();

		// One blank atlas for every sprite; PopupMenu cuts the save cover out of its texture.
		atlas = Prefab(prefabs, "Atlas").AddComponent<UIAtlas>();
		atlas.texture = new Texture2D(512, 512, TextureFormat.RGBA32, false);
		atlas.spriteList.Add(new UISpriteData { name = "save_cover", x = 0, y = 0, width = 256, height = 128 });
	}

	/// <summary>The main screen: the sea with the ship, the map strip, the top bar, the side
	/// buttons, the bottom menu and the overlays.</summary>
	void BuildScreen()
	{
		ui = Child(root, "UI");

		sea = Child(ui, "Sea");
		userShip = Child(sea, "UserShip");
		petPosition = Child<PetPosition>(sea, "PetPosition");
		for (int i = 0; i < 4; i++)
			petPosition.PetSeat[i] = Child(petPosition.gameObject, "PetSeat" + (i + 1));
		catchFishMain = Child(sea, "CatchFishMain");
		catchFishEffect = Child(sea, "CatchFishEffect");
		for (int i = 0; i < 10; i++)
		{
			CatchPoolObject(catchFishMain, "CatchFish" + i, true);
			CatchPoolObject(catchFishEffect, "HitEffect" + i, false);
		}

		map = Child(ui, "Map");
		mapUI = map.AddComponent<MapUI>();
		mapUI.m_bgDay = Child<MapBgDay>(map, "m_bgDay");
		Button(map, "WorldMapOpenBtn", gameManager, "WorldMapOpenBtn");

		top = Child(ui, "Top");
		Label(top, "m_goldLabel", "0");
		Label(top, "m_diamondLabel", "0");
		Label(top, "m_blackPearlLabel", "0");
		Button(top, "GoldShopBtn", gameManager, "GoldShopBtn");
		Button(top, "DiaShopBtn", gameManager, "DiaShopBtn");
		Button(top, "StoneShopBtn", gameManager, "StoneShopBtn");
		Button(top, "SetupMenuBtn", gameManager, "SetupMenuBtn");

		// QuestManager puts the side panels back at these x positions after the dolphin event.
		left = Child(ui, "Left", -311, 0);
		GameObject questBtn = Button(left, "QuestBtn", questManager, "QuestBtn");
		requestIcon = Child(questBtn, "m_requestIcon");
		rewardIcon = Child(questBtn, "m_rewardIcon");
		questSlider = Child<UISlider>(questBtn, "m_questSlider");
		Hide(rewardIcon, questSlider.gameObject);
		GameObject goldFishBtn = Button(left, "GoldFishBtn", questManager, "GoldFishBtn");
		goldFishSlider = Child<UISlider>(goldFishBtn, "m_goldFishSlider");
		dolphinSlider = Child<UISlider>(left, "m_dolphinSlider");
		Button(left, "FishEventHelp", questManager, "FishEventHelp");
		Button(left, "AchieveBtn", gameManager, "AchieveBtn");
		dailyIcon = Child(Button(left, "DailyBtn", gameManager, "DailyBtn"), "m_dailyIcon");
		potionIcon = Child(Button(left, "PotionBtn", gameManager, "PotionBtn"), "m_potionIcon");
		Hide(dailyIcon, potionIcon);

		right = Child(ui, "Right", 320, 0);
		Button(right, "ShopBtn", gameManager, "ShopBtn");
		Button(right, "HeroShopBtn", gameManager, "HeroShopBtn");
		Button(right, "PetShopBtn", gameManager, "PetShopBtn");
		Button(right, "JailBtn", gameManager, "JailBtn");
		Button(right, "FullAdsBtn", questManager, "FullAdsBtn");
		fishBtnObj = Button(right, "AddFishBtn", questManager, "AddFishBtn");
		Label(fishBtnObj, "m_fishBtnLabel", "");
		saleBtnObj = Button(right, "BuyPackage", gameManager, "ShopBtn");
		Label(saleBtnObj, "m_saleBtnLabel", "");
		Hide(fishBtnObj, saleBtnObj);

		// The bottom tabs; badge n of m_confirmIcon sits on the tab it is about.
		menu = Child(ui, "Menu");
		menuRoot = menu.AddComponent<MenuRoot>();
		menuRoot.m_CaptainLabel = Tab("Btn_Captain", "m_CaptainLabel", 0);
		menuRoot.m_ShipLabel = Tab("Btn_Ship", "m_ShipLabel", 1);
		menuRoot.m_SailorLabel = Tab("Btn_Fman", "m_SailorLabel", 2);
		Tab("Btn_Gear", null, 3);
		menuRoot.m_FishLabel = Tab("Btn_Fishsale", "m_FishLabel", 4);
		menuRoot.m_MatLabel = Tab("Btn_Mat", "m_MatLabel", 5);

		pages = Child(ui, "Pages");

		GameObject dolphin = Child(ui, "Dolphin");
		GameObject dolphinEffect = Child(dolphin, "m_dolphinEffect");
		GameObject gainBox = Child(dolphin, "m_dolphinGainBox");
		Label(gainBox, "m_dolphinGainTextLabel", "");
		Label(gainBox, "m_dolphinGainLabel", "0");
		Label(gainBox, "m_dolphinTimeLabel", "");
		Hide(dolphinEffect, gainBox);

		BuildGamePotion();

		monsterEventObj = Button(ui, "MonsterEventBtn", gameManager, "MonsterEventBtn");
		monsterEventObj.AddComponent<MonsterAlarm>();
		monsterEventLabel = Label(monsterEventObj, "m_monsterEventLabel", "");
		Hide(monsterEventObj);

		effects = Child(ui, "Effects");
		popups = Child(ui, "Popups");

		docs = Child(ui, "Docs");
		Hide(docs);

		GameTip gameTip = Child<GameTip>(ui, "GameTip");
		GameObject tipRoot = Child(gameTip.gameObject, "m_tipRoot");
		Set(gameTip, "m_tipRoot", tipRoot);
		Set(gameTip, "m_tipLabel", Label(tipRoot, "m_tipLabel", ""));
		Hide(tipRoot);

		GameObject debug = Child(ui, "Debug");
		Set(gameManager, "m_fpsLabel", Label(debug, "m_fpsLabel", ""));
		Button(debug, "AddGoldTest", gameManager, "AddGoldTest");
		Button(debug, "AddJemTest", gameManager, "AddJemTest");
		Button(debug, "AddBlackPearlTest", gameManager, "AddBlackPearlTest");
		Button(debug, "AddMatTest", gameManager, "AddMatTest");

		// The loading overlay: up until GameManager has finished Init.
		loading = Child(ui, "Loading");
		Label(loading, "LoadingText", "LOADING");
		gameLoading = Child(ui, "GameLoading");
		Label(gameLoading, "LoadingText", "LOADING");
		Hide(gameLoading);
	}

	UILabel Tab(string name, string labelName, int badge)
	{
		GameObject tab = Button(menu, name, gameManager, "MainMenuBtn");
		confirmIcon[badge] = Child(tab, "ConfirmIcon");
		Hide(confirmIcon[badge]);
		return labelName == null ? null : Label(tab, labelName, "");
	}

	/// <summary>A pooled catch effect, hidden until GameManager shows it: child 0 carries the
	/// effect whose animation ends with HitsEffect.EndEvent, which hides the pooled object.</summary>
	void CatchPoolObject(GameObject pool, string name, bool fish)
	{
		GameObject pooled = Child(pool, name);
		GameObject inner = Child(pooled, fish ? "Fish" : "Effect");
		if (fish)
			inner.AddComponent<CatchFish>();
		inner.AddComponent<HitsEffect>().rootObject = pooled;
		Animator(inner, (fish ? "CatchFish" : "Hit", 1.0f, new[] { "EndEvent" }));
		Hide(pooled);
	}

	/// <summary>The fields of GameManager, QuestManager and PopupManager that point into the rest
	/// of the scene.</summary>
	void WireManagers()
	{
		GameManager gm = gameManager;
		gm.userSaveData = userSaveData;
		gm.nguiRoot = ui;
		gm.userShip = userShip;
		gm.m_catchFishMain = catchFishMain;
		gm.m_catchFishEffect = catchFishEffect;
		Set(gm, "m_goldLabel", top.transform.Find("m_goldLabel").GetComponent<UILabel>());
		Set(gm, "m_diamondLabel", top.transform.Find("m_diamondLabel").GetComponent<UILabel>());
		Set(gm, "m_blackPearlLabel", top.transform.Find("m_blackPearlLabel").GetComponent<UILabel>());
		Set(gm, "m_mapUI", mapUI);
		Set(gm, "m_worldMapObj", worldMap.gameObject);
		Set(gm, "m_worldMap", worldMap);
		Set(gm, "m_menuRoot", menuRoot);
		Set(gm, "m_fishsalePageObj", fishsalePage.gameObject);
		Set(gm, "m_fishsalePage", fishsalePage);
		Set(gm, "m_materialsPageObj", materialsPage.gameObject);
		Set(gm, "m_materialsPage", materialsPage);
		Set(gm, "m_sailorPageObj", sailorPage.gameObject);
		Set(gm, "m_sailorPage", sailorPage);
		Set(gm, "m_goodsPageObj", goodsPage.gameObject);
		Set(gm, "m_goodsPage", goodsPage);
		Set(gm, "m_captianPageObj", captainPage.gameObject);
		Set(gm, "m_captainPage", captainPage);
		Set(gm, "m_shipPageObj", shipPage.gameObject);
		Set(gm, "m_shipPage", shipPage);
		Set(gm, "m_confirmIcon", confirmIcon);
		Set(gm, "m_potionIcon", potionIcon);
		Set(gm, "m_dailyIcon", dailyIcon);
		Set(gm, "m_uiPort", portInCenter.gameObject);
		Set(gm, "m_uiPortIn", portInCenter);
		Set(gm, "m_uiJail", jailPage.gameObject);
		Set(gm, "m_Jail", jailPage);
		Set(gm, "m_uiBattle", battleUI.gameObject);
		Set(gm, "m_Battle", battleUI);
		Set(gm, "m_monsterEventObj", monsterEventObj);
		Set(gm, "m_monsterEventLabel", monsterEventLabel);
		Set(gm, "m_PopupMenu", popupMenu);
		Set(gm, "m_AchievementPopup", achievementsPopup);
		Set(gm, "m_buyAskPopup", buyAskPopup);
		Set(gm, "m_dailyRewardPopup", dailyRewardPopup);
		Set(gm, "m_uiShopObj", storeRoot.gameObject);
		Set(gm, "m_uiShop", storeRoot);
		Set(gm, "m_fullPopupAds", fullPopupAds);
		Set(gm, "m_questManager", questManager);
		Set(gm, "m_petPosition", petPosition);
		Set(gm, "m_loadingObj", loading);
		Set(gm, "m_prologue", prologue.gameObject);
		Set(gm, "m_reviewPopup", reviewPopup);
		Set(gm, "m_rebirthPopup", rebirthPopup);
		Set(gm, "m_tutoManager", tutorialManager);
		Set(gm, "m_DocsRoot", docs);
		Set(gm, "m_DocsLocalObj", docsPrefabs);
		Set(gm, "m_gamePause", gamePause);

		QuestManager qm = questManager;
		Set(qm, "m_requestIcon", requestIcon);
		Set(qm, "m_rewardIcon", rewardIcon);
		Set(qm, "m_questSliderObj", questSlider.gameObject);
		Set(qm, "m_questSlider", questSlider);
		Set(qm, "m_questPopupObj", questPopup.gameObject);
		Set(qm, "m_questPopup", questPopup);
		Set(qm, "m_fishsalePage", fishsalePage);
		Set(qm, "m_gainEffectRoot", effects);
		Set(qm, "m_gainPrefab", goldGainPrefab);
		Set(qm, "m_uiTopObj", top);
		Set(qm, "m_uiMapObj", map);
		Set(qm, "m_uiLeftObj", left);
		Set(qm, "m_uiRightObj", right);
		Set(qm, "m_dolphinSlider", dolphinSlider);
		Transform dolphin = ui.transform.Find("Dolphin");
		Set(qm, "m_dolphinEffect", dolphin.Find("m_dolphinEffect").gameObject);
		Set(qm, "m_dolphinGainBox", dolphin.Find("m_dolphinGainBox").gameObject);
		Set(qm, "m_dolphinGainTextLabel", dolphin.Find("m_dolphinGainBox/m_dolphinGainTextLabel").GetComponent<UILabel>());
		Set(qm, "m_dolphinGainLabel", dolphin.Find("m_dolphinGainBox/m_dolphinGainLabel").GetComponent<UILabel>());
		Set(qm, "m_dolphinTimeLabel", dolphin.Find("m_dolphinGainBox/m_dolphinTimeLabel").GetComponent<UILabel>());
		Set(qm, "m_goldFishSlider", goldFishSlider);
		Set(qm, "m_goldFishPopupObj", goldFishPopup.gameObject);
		Set(qm, "m_goldFishPopup", goldFishPopup);
		Set(qm, "m_msgPopupObj", msgPopup.gameObject);
		Set(qm, "m_msgPopup", msgPopup);
		Set(qm, "m_fishBtnObj", fishBtnObj);
		Set(qm, "m_fishBtnLabel", fishBtnObj.transform.Find("m_fishBtnLabel").GetComponent<UILabel>());
		Set(qm, "m_saleBtnObj", saleBtnObj);
		Set(qm, "m_saleBtnLabel", saleBtnObj.transform.Find("m_saleBtnLabel").GetComponent<UILabel>());

		PopupManager pm = popupManager;
		Set(pm, "m_gameEndPopup", gameEndPopup);
		Set(pm, "m_buyAskPopup", buyAskPopup);
		Set(pm, "m_questPopup", questPopup);
		Set(pm, "m_goldFishPopup", goldFishPopup);
		Set(pm, "m_rebirthPopup", rebirthPopup);
		Set(pm, "m_achievementsPopup", achievementsPopup);
		Set(pm, "m_dailyRewardPopup", dailyRewardPopup);
		Set(pm, "m_storeRoot", storeRoot);
		Set(pm, "m_msgPopup", msgPopup);
		Set(pm, "m_reviewPopup", reviewPopup);
		Set(pm, "m_tutorial", tutorialManager);
		Set(pm, "m_worldMap", worldMap);
		Set(pm, "m_scenarioPage", scenarioPage);
		Set(pm, "m_jailPage", jailPage);
		Set(pm, "m_battleUI", battleUI);
		Set(pm, "m_portIn", portInCenter);
		Set(pm, "m_miniGame", miniGame);
		Set(pm, "m_scenarioPopup", scenarioPopup);
		Set(pm, "m_jailPopup", jailPopup);
		Set(pm, "m_jailPopupRoot", jailPopup.gameObject);
		Set(pm, "m_jailSellPopup", jailSellPopup);
		Set(pm, "m_jailBuyPopup", jailBuyPopup);
		Set(pm, "m_miniGamePopup", Get(miniGame, "m_ResultPopup"));
		Set(pm, "m_popupMenu", popupMenu);
		Set(pm, "m_msgPopup2", msgPopup2);
		Set(pm, "m_proloure", prologue);
		Set(pm, "m_guidePopup", guidePopup);
		Set(pm, "m_gamePause", gamePause);
		Set(pm, "m_gameLoading", gameLoading);
		Set(pm, "m_mainLoading", loading);
	}
}
