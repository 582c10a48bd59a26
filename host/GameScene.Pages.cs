// The Game scene's pages above the bottom menu: the fish market with its cell prefab, the crew list
// with its cell prefab, and the materials, gear, captain and ship pages. GameManager moves the page
// shown to (0, -365) and the others to x = -2000.
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	/// <summary>
	/// Set by BuildPages and read by WireManagers, which BuildAll runs later, so these are only
	/// non-null after BuildPages; QuestManager also gets fishsalePage.
	/// </summary>
	public FishsalePage fishsalePage;
	public SailorPage sailorPage;
	public MaterialsPage materialsPage;
	public GoodsPage goodsPage;
	public CaptainPage captainPage;
	public ShipPage shipPage;

	void BuildPages()
	{
		// The fish market starts as the shown page at x = 0; the other five start at x = -2000.
		fishsalePage = Page<FishsalePage>(0);
		UIGrid fishGrid = Grid(fishsalePage.gameObject);
		Set(fishsalePage, "m_scrollViewGrid", fishGrid.gameObject);
		fishsalePage.m_fishsaleCellPrefab = FishsaleCellPrefab();
		// The sell-all tap goes to GameManager, not to the page.
		Button(fishsalePage.gameObject, "FishAllSellBtn", gameManager, "FishAllSellBtn");

		sailorPage = Page<SailorPage>(-2000);
		Set(sailorPage, "userSaveData", userSaveData);
		// The sailor grid sits inside its scroll view, one level deeper than the fish grid, so its
		// tap path is m_uiScrollView/m_scrollViewGrid.
		UIScrollView sailorScroll = Child<UIScrollView>(sailorPage.gameObject, "m_uiScrollView");
		Set(sailorPage, "m_uiScrollView", sailorScroll);
		Set(sailorPage, "m_scrollViewGrid", Grid(sailorScroll.gameObject).gameObject);
		sailorPage.m_SailorCellPrefab = SailorCellPrefab();

		materialsPage = Page<MaterialsPage>(-2000);
		goodsPage = Page<GoodsPage>(-2000);
		captainPage = Page<CaptainPage>(-2000);
		shipPage = Page<ShipPage>(-2000);
	}

	/// <summary>
	/// Looks the page up under pages by its type's name, so the scene object must be named exactly
	/// like the class, e.g. "SailorPage"; every page gets y = -365.
	/// </summary>
	T Page<T>(float x) where T : Component
	{
		T page = Child<T>(pages, typeof(T).Name);
		page.transform.localPosition = new Vector3(x, -365, 0);
		return page;
	}

	/// <summary>
	/// Every grid built through here, the shop pages' too, gets rows 100 units apart.
	/// </summary>
	static UIGrid Grid(GameObject parent)
	{
		UIGrid grid = Child<UIGrid>(parent, "m_scrollViewGrid");
		grid.cellHeight = 100;
		return grid;
	}

	/// <summary>One fish row; FishsaleCell.Create binds its sell button to GameManager.FishSellBtn.</summary>
	GameObject FishsaleCellPrefab()
	{
		GameObject go = Prefab(prefabs, "FishsaleCell");
		FishsaleCell cell = go.AddComponent<FishsaleCell>();
		cell.m_fishSprite = Child<UISprite>(go, "m_fishSprite");
		cell.m_goldSprite = Child<UISprite>(go, "m_goldSprite");
		cell.m_nameLabel = Child<UILabel>(go, "m_nameLabel");
		cell.m_priceUp = Child(go, "m_priceUp");
		// Each price label is a child of its up or down marker, so hiding the marker hides its
		// label.
		cell.m_priceUpLabel = Child<UILabel>(cell.m_priceUp, "m_priceUpLabel");
		cell.m_priceDown = Child(go, "m_priceDown");
		cell.m_priceDownLabel = Child<UILabel>(cell.m_priceDown, "m_priceDownLabel");
		cell.m_goldLabel = Child<UILabel>(go, "m_goldLabel");
		cell.m_SellBtn = Child<UIButton>(go, "FishSellBtn");
		cell.m_QuestIcon = Child(go, "m_QuestIcon");
		// Rows start with the quest icon hidden.
		Hide(cell.m_QuestIcon);
		return go;
	}

	/// <summary>One crew row; SailorCell.Create binds its buttons to GameManager.SailorBuyGoldBtn
	/// and SailorBuyDiamondBtn.</summary>
	GameObject SailorCellPrefab()
	{
		GameObject go = Prefab(prefabs, "SailorCell");
		SailorCell cell = go.AddComponent<SailorCell>();
		Set(cell, "m_BuySailorObj", Child(go, "m_BuySailorObj"));
		Set(cell, "m_SailorBoxObj", Child(go, "m_SailorBoxObj"));
		GameObject gold = Child(go, "SailorBuyGoldBtn");
		Set(cell, "m_buyGoldBtnObj", gold);
		// Both buy buttons get a new UIButton on a plain child, while the fish row's sell button
		// is looked up with Child<UIButton>.
		Set(cell, "m_buyGoldBtn", gold.AddComponent<UIButton>());
		Set(cell, "m_buyGoldLabel", Child<UILabel>(gold, "m_buyGoldLabel"));
		GameObject diamond = Child(go, "SailorBuyDiamondBtn");
		Set(cell, "m_buyDiamondBtnObj", diamond);
		Set(cell, "m_buyDiamondBtn", diamond.AddComponent<UIButton>());
		Set(cell, "m_buyDiamondLabel", Child<UILabel>(diamond, "m_buyDiamondLabel"));
		GameObject badge = Child(go, "m_confirmIcon");
		Set(cell, "m_confirmIcon", badge);
		// Rows start with the confirm badge hidden.
		Hide(badge);
		return go;
	}
}
