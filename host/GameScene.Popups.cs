// The Game scene's popups (hidden until opened) and the potion bar: settings, achievements, buy
// confirmation, messages, quit, golden fish, quest, rebirth, prologue, pause, guide, daily reward,
// review, full-screen ads, tutorial and the shop.
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	/// <summary>
	/// Public so the other parts of GameScene can reach them: BuildVoyage, WireManagers, BuildShop
	/// and BuildPopupButtons all read fields set here, and BuildAll runs BuildPopups before each of
	/// them.
	/// </summary>
	public PopupMenu popupMenu;
	public AchievementsPopup achievementsPopup;
	public BuyAskPopup buyAskPopup;
	public MsgPopup msgPopup, msgPopup2;
	public GameEndPopup gameEndPopup;
	public GoldFishPopup goldFishPopup;
	public QuestPopup questPopup;
	public RebirthPopup rebirthPopup;
	public Prologue prologue;
	public GamePause gamePause;
	public GuidePopup guidePopup;
	public DailyRewardPopup dailyRewardPopup;
	public ReviewPopup reviewPopup;
	public FullPopupAds fullPopupAds;
	public TutorialManager tutorialManager;
	public StoreRoot storeRoot;
	public GamePotion gamePotion;

	/// <summary>
	/// The order inside matters: msgPopup2 and guidePopup must exist before BuildPopupMenu stores
	/// them, and msgPopup before BuildStore does. The helpers also read questManager, cameraEffect,
	/// userSaveData, effects, gameLoading, docs and goldGainPrefab, which BuildManagers,
	/// BuildScreen and BuildPrefabs set before BuildAll gets here.
	/// </summary>
	void BuildPopups()
	{
		// MsgPopup serves the quest, the shop and the main screen; MsgPopup2 sits above the
		// settings and the mini game (PopupManager closes it before them).
		msgPopup = Popup<MsgPopup>("MsgPopup");
		MsgButtons(msgPopup);
		msgPopup2 = Popup<MsgPopup>("MsgPopup2");
		MsgButtons(msgPopup2);

		gameEndPopup = Popup<GameEndPopup>("GameEndPopup");
		// Button returns the button's GameObject, so each label is looked up under its button; OK
		// and Close call the popup's own OkBtn and Close.
		Set(gameEndPopup, "m_okBtnLabel", Label(Button(gameEndPopup.gameObject, "OkBtn", gameEndPopup, "OkBtn"), "m_okBtnLabel", ""));
		Set(gameEndPopup, "m_cancelBtnLabel", Label(Button(gameEndPopup.gameObject, "Close", gameEndPopup, "Close"), "m_cancelBtnLabel", ""));

		buyAskPopup = Popup<BuyAskPopup>("BuyAskPopup");
		Set(buyAskPopup, "m_okLabel", Label(Button(buyAskPopup.gameObject, "OkBtn", buyAskPopup, "OkBtn"), "m_okLabel", ""));
		Set(buyAskPopup, "m_cancelLabel", Label(Button(buyAskPopup.gameObject, "Close", buyAskPopup, "Close"), "m_cancelLabel", ""));

		prologue = Popup<Prologue>("Prologue");
		Button(prologue.gameObject, "Close", prologue, "Close");

		gamePause = Popup<GamePause>("GamePause");
		// Unlike the other popups here, the pause popup's button calls GameManager.GamePauseOff
		// rather than a method on the popup itself.
		Button(gamePause.gameObject, "GamePauseOff", gameManager, "GamePauseOff");
		guidePopup = Popup<GuidePopup>("GuidePopup");
		Button(guidePopup.gameObject, "Close", guidePopup, "Close");
		dailyRewardPopup = Popup<DailyRewardPopup>("DailyRewardPopup");
		Button(dailyRewardPopup.gameObject, "Close", dailyRewardPopup, "Close");
		reviewPopup = Popup<ReviewPopup>("ReviewPopup");
		// Only the review popup's cancel is bound here; its OkBtn, the FullPopupAds close button
		// and the tutorial's Next are bound later in BuildPopupButtons.
		Button(reviewPopup.gameObject, "cancelBtn", reviewPopup, "cancelBtn");
		fullPopupAds = Popup<FullPopupAds>("FullPopupAds");
		tutorialManager = Popup<TutorialManager>("Tutorial");

		BuildPopupMenu();
		BuildAchievements();
		BuildGoldFishPopup();
		BuildQuestPopup();
		BuildRebirthPopup();

		BuildStore();
	}

	/// <summary>A popup under Popups, hidden until opened.</summary>
	T Popup<T>(string name) where T : Component
	{
		// popups is set by BuildScreen, so this works only after it; BuildAll runs BuildScreen
		// before BuildPopups and BuildVoyage, which call this.
		T popup = Child<T>(popups, name);
		Hide(popup.gameObject);
		return popup;
	}

	static void MsgButtons(MsgPopup popup)
	{
		// The popup's single bound button is CloseBtn, and its label is kept as m_okBtnLabel; both
		// message popups are wired through here.
		Set(popup, "m_okBtnLabel", Label(Button(popup.gameObject, "CloseBtn", popup, "CloseBtn"), "m_okBtnLabel", ""));
	}

	/// <summary>
	/// Called from BuildScreen once ui exists. Button i + 1 goes to m_potion[i], so Potion3Btn is
	/// m_potion[2]; all four start hidden.
	/// </summary>
	void BuildGamePotion()
	{
		gamePotion = Child<GamePotion>(ui, "GamePotion");
		GameObject[] potions = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			potions[i] = Button(gamePotion.gameObject, "Potion" + (i + 1) + "Btn", gamePotion, "Potion" + (i + 1) + "Btn");
			Hide(potions[i]);
		}
		Set(gamePotion, "m_potion", potions);
	}

	void BuildPopupMenu()
	{
		popupMenu = Popup<PopupMenu>("PopupMenu");
		PopupMenu p = popupMenu;
		GameObject go = p.gameObject;
		UISprite cover = Child<UISprite>(go, "m_saveImg");
		// The sprite name matches the 256 by 128 save_cover entry that BuildManagers adds to the
		// shared atlas, which BuildAll assigns to every UISprite at the end.
		cover.spriteName = "save_cover";
		Set(p, "m_saveImg", cover);
		Set(p, "m_bgmLabel", Label(go, "m_bgmLabel", ""));
		Set(p, "m_bgmBtnLabel", Label(Button(go, "OnClickBgm", p, "OnClickBgm"), "m_bgmBtnLabel", ""));
		Set(p, "m_sfxLabel", Label(go, "m_sfxLabel", ""));
		Set(p, "m_sfxBtnLabel", Label(Button(go, "OnClickSfx", p, "OnClickSfx"), "m_sfxBtnLabel", ""));
		GameObject login = Button(go, "OnClickPlatformLogin", p, "OnClickPlatformLogin");
		Set(p, "m_LoginBtn", login);
		Set(p, "m_googleBtnLabel", Label(login, "m_googleBtnLabel", ""));
		Set(p, "m_GoogleIcon", Child(login, "m_GoogleIcon"));
		// Both platform icons sit under the login button; the Google one is left visible and only
		// the Apple one is hidden.
		GameObject appleIcon = Child(login, "m_AppleIcon");
		Set(p, "m_AppleIcon", appleIcon);
		Hide(appleIcon);
		// Logout is bound but not stored on the popup.
		Button(go, "OnClickPlatformLogout", p, "OnClickPlatformLogout");
		Set(p, "m_guideBtnLabel", Label(Button(go, "OnGuideBtn", p, "OnGuideBtn"), "m_guideBtnLabel", ""));
		Set(p, "m_saveBtnLabel", Label(Button(go, "OnClickSave", p, "OnClickSave"), "m_saveBtnLabel", ""));
		Set(p, "m_loadBtnLabel", Label(Button(go, "OnClickLoad", p, "OnClickLoad"), "m_loadBtnLabel", ""));
		Button(go, "Close", p, "Close");
		// PopupMenu is given msgPopup2, not msgPopup.
		Set(p, "m_msgPopup", msgPopup2);
		Set(p, "m_guidePopup", guidePopup.gameObject);
		Set(p, "m_gameLoading", gameLoading);
		Set(p, "m_ioRoot", userSaveData.gameObject);
		Set(p, "m_docsRoot", docs);
	}

	void BuildAchievements()
	{
		achievementsPopup = Popup<AchievementsPopup>("AchievementsPopup");
		AchievementsPopup p = achievementsPopup;
		GameObject google = Child(p.gameObject, "m_GoogleBtn");
		Button(google, "OnClickGoogleRank", p, "OnClickGoogleRank");
		Button(google, "OnClickGoogleAchievements", p, "OnClickGoogleAchievements");
		GameObject apple = Child(p.gameObject, "m_AppleBtn");
		Button(apple, "OnClickAppleRank", p, "OnClickAppleRank");
		Button(apple, "OnClickAppleAchievements", p, "OnClickAppleAchievements");
		// Both button groups are bound, but only the Apple group starts hidden, leaving the Google
		// group on screen.
		Hide(apple);
		Set(p, "m_GoogleBtn", google);
		Set(p, "m_AppleBtn", apple);

		// 18 rows; the background and the done mark show once the goal is reached.
		AchievementsCell[] cells = new AchievementsCell[18];
		for (int i = 0; i < cells.Length; i++)
		{
			// Cell i + 1 lands at index i, so AchievementsCell18 is m_AchievementCell[17].
			cells[i] = Child<AchievementsCell>(p.gameObject, "AchievementsCell" + (i + 1));
			GameObject bg = Child(cells[i].gameObject, "m_bg");
			GameObject icon = Child(cells[i].gameObject, "m_icon");
			Set(cells[i], "m_bg", bg);
			Set(cells[i], "m_icon", icon);
			Hide(bg, icon);
		}
		Set(p, "m_AchievementCell", cells);
		Button(p.gameObject, "Close", p, "Close");
	}

	void BuildGoldFishPopup()
	{
		goldFishPopup = Popup<GoldFishPopup>("GoldFishPopup");
		GoldFishPopup p = goldFishPopup;
		GameObject go = p.gameObject;
		Set(p, "m_goldFish", Child(go, "m_goldFish"));
		// Only its speed is used: 0 holds the weight animation, 1 plays it.
		Set(p, "m_weightAnimator", Child<Animator>(go, "m_weightAnimator"));
		GameObject goldBox = Child(go, "m_goldBox");
		Set(p, "m_goldBox", goldBox);
		Set(p, "m_goldLabel", Label(goldBox, "m_goldLabel", ""));
		// OkBtn and GoldFishCloseBtn both call QuestManager.GoldFishCloseBtn, so confirming and
		// closing take the same path; only the OK button and its label are stored on the popup.
		GameObject ok = Button(go, "OkBtn", questManager, "GoldFishCloseBtn");
		Set(p, "m_okBtn", ok);
		Set(p, "m_okBtnLabel", Label(ok, "m_okBtnLabel", ""));
		Button(go, "GoldFishCloseBtn", questManager, "GoldFishCloseBtn");
		// effects comes from BuildScreen and goldGainPrefab from BuildPrefabs, both run before
		// BuildPopups; were either later, null would be stored here.
		Set(p, "m_gainEffectRoot", effects);
		Set(p, "m_gainPrefab", goldGainPrefab);
	}

	void BuildQuestPopup()
	{
		questPopup = Popup<QuestPopup>("QuestPopup");
		QuestPopup p = questPopup;
		GameObject go = p.gameObject;
		// These public fields are assigned directly, and all four buttons call QuestManager rather
		// than the popup.
		p.m_requestBtn = Button(go, "QuestAcceptBtn", questManager, "QuestAcceptBtn");
		p.m_requestBtnLabel = Label(p.m_requestBtn, "m_requestBtnLabel", "");
		p.m_rewardBtn = Button(go, "QuestGainBtn", questManager, "QuestGainBtn");
		p.m_rewardBtnLabel = Label(p.m_rewardBtn, "m_rewardBtnLabel", "");
		p.m_reward2xBtn = Button(go, "QuestAdGainBtn", questManager, "QuestAdGainBtn");
		p.m_reward2xBtnLabel = Label(p.m_reward2xBtn, "m_reward2xBtnLabel", "");
		Button(go, "QuestCloseBtn", questManager, "QuestCloseBtn");
	}

	void BuildRebirthPopup()
	{
		rebirthPopup = Popup<RebirthPopup>("RebirthPopup");
		RebirthPopup p = rebirthPopup;
		GameObject go = p.gameObject;
		GameObject normal = Button(go, "NormalRebirthBtn", p, "NormalRebirthBtn");
		Set(p, "m_normalRebirthBtn", normal);
		Set(p, "m_normalRebirthBtnLabel", Label(normal, "m_normalRebirthBtnLabel", ""));
		// m_normalRebirthBtnLabel and m_normalRebirthBtnFreeLabel both live under the same normal
		// rebirth button.
		Set(p, "m_normalRebirthBtnFreeLabel", Label(normal, "m_normalRebirthBtnFreeLabel", ""));
		GameObject super = Button(go, "SuperRebirthBtn", p, "SuperRebirthBtn");
		Set(p, "m_superRebirthBtn", super);
		Set(p, "m_superRebirthBtnLabel", Label(super, "m_superRebirthBtnLabel", ""));
		Button(go, "CloseBtn", p, "CloseBtn");
		// This is the CameraEffect that BuildManagers creates disabled.
		Set(p, "m_cameraEffect", cameraEffect);
	}

	void BuildStore()
	{
		storeRoot = Popup<StoreRoot>("StoreRoot");
		StoreRoot s = storeRoot;
		GameObject go = s.gameObject;
		BoxCollider[] boxes = new BoxCollider[6];
		UILabel[] labels = new UILabel[6];
		for (int i = 0; i < 6; i++)
		{
			// Tab i + 1 gets a BoxCollider and a label at index i, and the page roots below use
			// the same index, so B1_Btn, m_menuBox[0], m_menuLabel[0] and StoreB1Root line up.
			GameObject tab = Button(go, "B" + (i + 1) + "_Btn", s, "B" + (i + 1) + "_Btn");
			boxes[i] = tab.AddComponent<BoxCollider>();
			labels[i] = Label(tab, "m_menuLabel", "");
		}
		Set(s, "m_menuBox", boxes);
		Set(s, "m_menuLabel", labels);

		StoreB1Root b1 = Child<StoreB1Root>(go, "StoreB1Root");
		StoreB2Root b2 = Child<StoreB2Root>(go, "StoreB2Root");
		StoreB3Root b3 = Child<StoreB3Root>(go, "StoreB3Root");
		StoreB4Root b4 = Child<StoreB4Root>(go, "StoreB4Root");
		StoreB5Root b5 = Child<StoreB5Root>(go, "StoreB5Root");
		StoreB6Root b6 = Child<StoreB6Root>(go, "StoreB6Root");
		StoreB6Cell[] cells = new StoreB6Cell[5];
		for (int i = 0; i < cells.Length; i++)
			cells[i] = Child<StoreB6Cell>(b6.gameObject, "StoreB6Cell" + (i + 1));
		Set(b6, "m_storeB6Cell", cells);
		GameObject[] roots = { b1.gameObject, b2.gameObject, b3.gameObject, b4.gameObject, b5.gameObject, b6.gameObject };
		Hide(roots);
		Set(s, "m_menuRoots", roots);
		Set(s, "m_storeB1Root", b1);
		Set(s, "m_storeB2Root", b2);
		Set(s, "m_storeB3Root", b3);
		Set(s, "m_storeB4Root", b4);
		Set(s, "m_storeB5Root", b5);
		Set(s, "m_storeB6Root", b6);

		Button(go, "RestorePurchase", s, "RestorePurchase");
		Button(go, "ShopClose", s, "ShopClose");
		// The shop uses the first message popup, stored both as its GameObject and as the
		// component.
		Set(s, "m_msgPopupObj", msgPopup.gameObject);
		Set(s, "m_msgPopup", msgPopup);
		Set(s, "m_gameLoading", gameLoading);
	}
}
