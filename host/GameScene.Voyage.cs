// The Game scene's voyage screens: the harbour arrival panel with its animation, the pub mini game,
// the port story book, the world map with 50 ports and 500 route points, the logbook, the battle
// and the jail.
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	public PortInCenter portInCenter;
	public MiniGame miniGame;
	public ScenarioPopup scenarioPopup;
	public WorldMap worldMap;
	public ScenarioPage scenarioPage;
	public BattleUI battleUI;
	public JailPage jailPage;
	public JailPopup jailPopup;
	public GameObject jailSellPopup, jailBuyPopup;

	/// <summary>Seconds of the harbour panel's two animations.</summary>
	public const float PortAnimationLength = 1.0f;

	void BuildVoyage()
	{
		BuildMiniGame();
		BuildScenarioPopup();
		BuildPort();
		scenarioPage = Popup<ScenarioPage>("ScenarioPage");
		BuildWorldMap();
		BuildScenarioPage();

		battleUI = Popup<BattleUI>("BattleUI");
		Set(battleUI, "m_escapeLabel", Label(Button(battleUI.gameObject, "EscapeBtn", battleUI, "EscapeBtn"), "m_escapeLabel", ""));

		BuildJail();
	}

	/// <summary>The jail stays active (it counts its monsters' production time) and shows or
	/// hides its panel: cells 1..10 with a label each (JailPage binds their taps), and the sell and
	/// buy popups.</summary>
	void BuildJail()
	{
		GameObject go = Child(popups, "JailPage");
		jailPage = go.AddComponent<JailPage>();
		GameObject panel = Child(go, "m_jailPanel");
		Set(jailPage, "m_jailPanel", panel);
		Set(jailPage, "m_titleLabel", Label(panel, "m_titleLabel", ""));
		Button(panel, "CloseBtn", jailPage, "CloseBtn");
		GameObject[] cells = new GameObject[10];
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i] = Child(panel, "Cell" + (i + 1));
			cells[i].AddComponent<UIButton>();
			Label(cells[i], "Label", "");
		}
		Set(jailPage, "m_cellObj", cells);
		Hide(panel);

		jailPopup = Child<JailPopup>(go, "JailPopup");
		Set(jailPage, "m_jailPopup", jailPopup);
		Set(jailPopup, "m_jailPage", jailPage);
		jailSellPopup = Child(jailPopup.gameObject, "JailSellPopup");
		Set(jailPopup, "m_sellPopup", jailSellPopup);
		Set(jailPopup, "m_sellLabel", Label(jailSellPopup, "m_sellLabel", ""));
		Set(jailPopup, "m_sellBtnLabel", Label(Button(jailSellPopup, "SellBtn", jailPopup, "SellBtn"), "m_sellBtnLabel", ""));
		Button(jailSellPopup, "CloseSellPopupBtn", jailPopup, "CloseSellPopupBtn");
		jailBuyPopup = Child(jailPopup.gameObject, "JailBuyPopup");
		Set(jailPopup, "m_buyPopup", jailBuyPopup);
		Set(jailPopup, "m_buyLabel", Label(jailBuyPopup, "m_buyLabel", ""));
		Set(jailPopup, "m_buyBtnLabel", Label(Button(jailBuyPopup, "BuyBtn", jailPopup, "BuyBtn"), "m_buyBtnLabel", ""));
		Button(jailBuyPopup, "CloseBuyPopupBtn", jailPopup, "CloseBuyPopupBtn");
		Hide(jailSellPopup, jailBuyPopup, jailPopup.gameObject);
	}

	/// <summary>The arrival panel: its animator plays "PortIn_center" when shown, which ends with
	/// StartPortEvent; CloseBtn plays "PortIn_center_end", which ends with ClosePortEvent.</summary>
	void BuildPort()
	{
		portInCenter = Popup<PortInCenter>("PortInCenter");
		PortInCenter p = portInCenter;
		GameObject go = p.gameObject;
		p.rootObject = go;
		Set(p, "m_Animator", Animator(go,
			("PortIn_center", PortAnimationLength, new[] { "StartPortEvent" }),
			("PortIn_center_end", PortAnimationLength, new[] { "ClosePortEvent" })));
		GameObject miniGameBtn = Button(go, "MiniGameBtn", p, "MiniGameBtn");
		Set(p, "m_minigameLabel", Label(miniGameBtn, "m_minigameLabel", ""));
		Set(p, "m_minigameCountLabel", Label(miniGameBtn, "m_minigameCountLabel", ""));
		GameObject closeBtn = Button(go, "CloseBtn", p, "CloseBtn");
		Set(p, "m_departLabel", Label(closeBtn, "m_departLabel", ""));
		Set(p, "m_departCountLabel", Label(closeBtn, "m_departCountLabel", ""));
		Set(p, "m_scenarioPopupObj", scenarioPopup.gameObject);
		Set(p, "m_scenarioPopup", scenarioPopup);
		Set(p, "m_miniGamePopupObj", miniGame.gameObject);
		Set(p, "m_miniGamePopup", miniGame);
	}

	void BuildMiniGame()
	{
		miniGame = Popup<MiniGame>("MiniGame");
		MiniGame m = miniGame;
		GameObject go = m.gameObject;
		SpinnerDG spinner = Child<SpinnerDG>(go, "m_Spinner");
		Set(spinner, "m_miniGame", m);
		Set(m, "m_Spinner", spinner);
		// Only its speed is used: 0 holds the wheel's animation, 1 plays it.
		Set(m, "m_SpinAnimator", Child<Animator>(go, "m_SpinAnimator"));
		GameObject spin = Button(go, "SpinBtn", m, "SpinBtn");
		Set(m, "m_SpinBtn", spin);
		Set(m, "m_SpinBtnLabel", Label(spin, "m_SpinBtnLabel", ""));
		GameObject adSpin = Button(go, "AdSpinBtn", m, "AdSpinBtn");
		Set(m, "m_AdSpinBtn", adSpin);
		Set(m, "m_AdSpinBtnLabel", Label(adSpin, "m_AdSpinBtnLabel", ""));
		GameObject stop = Button(go, "ResultPopupOpen", m, "ResultPopupOpen");
		Set(m, "m_StopBtn", stop);
		Set(m, "m_StopBtnLabel", Label(stop, "m_StopBtnLabel", ""));

		GameObject result = Child(go, "m_ResultPopup");
		Set(m, "m_ResultPopup", result);
		Set(m, "m_ResultSprite", Child<UISprite>(result, "m_ResultSprite"));
		Set(m, "m_ResultAmountLabel", Label(result, "m_ResultAmountLabel", ""));
		Set(m, "m_ResultTitleLabel", Label(result, "m_ResultTitleLabel", ""));
		Set(m, "m_ResultBtnLabel", Label(Button(result, "ResultPopupClose", m, "ResultPopupClose"), "m_ResultBtnLabel", ""));
		Hide(adSpin, stop, result);

		Set(m, "m_gainEffectRoot", effects);
		Set(m, "m_gainPrefab", rouletteGainPrefab);
		Set(m, "m_msgPopup", msgPopup2);
	}

	/// <summary>The story book shown on a first visit; each opening types the story into a fresh
	/// copy of the text prefab.</summary>
	void BuildScenarioPopup()
	{
		scenarioPopup = Popup<ScenarioPopup>("ScenarioPopup");
		ScenarioPopup s = scenarioPopup;
		GameObject book = Child(s.gameObject, "m_bookObj");
		Set(s, "m_bookObj", book);
		Set(s, "m_scenarioTitleLabel", Label(book, "m_scenarioTitleLabel", ""));
		Set(s, "m_scrollView", Child<UIScrollView>(book, "m_scrollView"));
		Set(s, "m_skipBtn", Button(book, "Skip", s, "Skip"));
		Button(s.gameObject, "CloseBtn", s, "CloseBtn");

		GameObject text = Prefab(prefabs, "ScenarioText");
		text.AddComponent<UILabel>();
		text.AddComponent<TypewriterEffect>();
		Set(s, "m_scenarioPrefab", text);
	}

	void BuildWorldMap()
	{
		worldMap = Popup<WorldMap>("WorldMap");
		WorldMap w = worldMap;
		GameObject go = w.gameObject;
		Set(w, "m_uiMap", mapUI);

		GameObject view = Child(go, "m_mapView");
		Set(w, "m_mapView", view);
		GameObject center = Child(view, "m_centerPointObj");
		Set(w, "m_centerPointObj", center);
		Set(w, "m_centerPoint", center.AddComponent<UICenterOnChild>());

		// The route runs left to right across the map, ten points a leg: port n stands at point
		// n * 10, where WorldMap puts the ship that reaches it (port 50 at the last point, 499);
		// a ship heading for port n moves from port n - 1's point over the next nine.
		GameObject route = Child(view, "Route");
		GameObject[] points = new GameObject[500];
		for (int i = 0; i < points.Length; i++)
			points[i] = Child(route, "Point" + i, -599 + i * 2.4f, 0);
		Set(w, "m_allRouteList", points);
		GameObject portsRoot = Child(view, "Ports");
		GameObject[] ports = new GameObject[50];
		for (int i = 0; i < ports.Length; i++)
		{
			ports[i] = Child(portsRoot, "Port" + (i + 1), points[Mathf.Min((i + 1) * 10, 499)].transform.localPosition.x, 0);
			Hide(ports[i]);
		}
		Set(w, "m_portList", ports);
		Set(w, "m_shipIconObj", Child(view, "m_shipIconObj"));

		Set(w, "m_DistanceTextLabel", Label(go, "m_DistanceTextLabel", ""));
		Set(w, "m_DistanceLabel", Label(go, "m_DistanceLabel", ""));
		Set(w, "m_scenarioPage", scenarioPage);
		GameObject scenarioBtn = Button(go, "ScenarioBtn", w, "ScenarioBtn");
		Set(w, "m_scenarioBtn", scenarioBtn);
		Hide(scenarioBtn);
		Button(go, "MapClose", w, "MapClose");
	}

	void BuildScenarioPage()
	{
		ScenarioPage s = scenarioPage;
		GameObject go = s.gameObject;
		Set(s, "m_worldMap", worldMap);
		Set(s, "m_titleLabel", Label(go, "m_titleLabel", ""));
		Set(s, "m_areaLabel", Label(go, "m_areaLabel", ""));
		UIScrollView scroll = Child<UIScrollView>(go, "m_scrollView");
		Set(s, "m_scrollView", scroll);
		Set(s, "m_textLabel", Label(scroll.gameObject, "m_textLabel", ""));
		Set(s, "m_leftBtn", Button(go, "LeftBtn", s, "LeftBtn"));
		Set(s, "m_rightBtn", Button(go, "RightBtn", s, "RightBtn"));
		Button(go, "Close", s, "Close");
	}
}
