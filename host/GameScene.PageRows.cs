// The rows of the materials, gear, captain and ship pages: their grids and cell prefabs. Each cell's
// Create binds its buttons to the GameManager handlers.
//
// Tap paths (N = the row's index: material 1..15, item 1..4, ability 1..11, ship level 1..30):
//   Game/UI/Pages/MaterialsPage/m_scrollViewGrid/N/MatSellBtn, MatExBtn, MatAllExBtn
//   Game/UI/Pages/GoodsPage/m_scrollViewGrid/N/ItemUpgradeGoldBtn, ItemUpgradeDiamondBtn
//   Game/UI/Pages/CaptainPage/m_scrollViewGrid/N/CaptainUpgradeBtn
//   Game/UI/Pages/ShipPage/m_uiScrollView/m_scrollViewGrid/N/ShipBuyGoldBtn, ShipBuyDiamondBtn, ShipStanbyBtn
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	/// <summary>
	/// Runs in BuildAll after BuildManagers and BuildPages, which set userSaveData and the four
	/// page fields read here; called before them, these fields would still be null.
	/// </summary>
	void BuildPageRows()
	{
		Set(materialsPage, "m_scrollViewGrid", Grid(materialsPage.gameObject).gameObject);
		materialsPage.m_materialsCellPrefab = MaterialsCellPrefab();

		Set(goodsPage, "m_scrollViewGrid", Grid(goodsPage.gameObject).gameObject);
		goodsPage.m_GoodsCellPrefab = GoodsCellPrefab();

		Set(captainPage, "m_scrollViewGrid", Grid(captainPage.gameObject).gameObject);
		captainPage.m_CaptainCellPrefab = CaptainCellPrefab();

		Set(shipPage, "userSaveData", userSaveData);
		// The ship page alone nests its grid one level deeper, under the m_uiScrollView scroll
		// view, which is itself stored on the page; the other three pages pass their own page
		// object to Grid.
		UIScrollView shipScroll = Child<UIScrollView>(shipPage.gameObject, "m_uiScrollView");
		Set(shipPage, "m_uiScrollView", shipScroll);
		Set(shipPage, "m_scrollViewGrid", Grid(shipScroll.gameObject).gameObject);
		shipPage.m_ShipCellPrefab = ShipCellPrefab();
	}

	/// <summary>
	/// Prefab is given the prefabs list that BuildAll later fills and marks with Engine.MarkPrefab;
	/// the cell component is added here, before any Set that targets it.
	/// </summary>
	GameObject MaterialsCellPrefab()
	{
		GameObject go = Prefab(prefabs, "MaterialsCell");
		MaterialsCell cell = go.AddComponent<MaterialsCell>();
		// The sell button is fetched as a UIButton directly and gets no GameObject field, unlike
		// the two exchange buttons below, which go through ButtonObj.
		UIButton sell = Child<UIButton>(go, "MatSellBtn");
		Set(cell, "m_SellBtn", sell);
		Set(cell, "m_goldLabel", Child<UILabel>(sell.gameObject, "m_goldLabel"));
		Set(cell, "m_ExBtn", ButtonObj(cell, go, "MatExBtn", "m_ExBtnObj"));
		// ObjOf reads back m_ExBtnObj, which ButtonObj set on the line above, so each label lookup
		// must follow its own button's ButtonObj call.
		Set(cell, "m_ExLabel", Child<UILabel>(ObjOf(cell, "m_ExBtnObj"), "m_ExLabel"));
		Set(cell, "m_AllExBtn", ButtonObj(cell, go, "MatAllExBtn", "m_AllExBtnObj"));
		Set(cell, "m_AllExLabel", Child<UILabel>(ObjOf(cell, "m_AllExBtnObj"), "m_AllExLabel"));
		return go;
	}

	/// <summary>
	/// The gold button carries the gold label, the material sprite and the material label, the
	/// diamond button carries its own label, and Badge adds the hidden confirm icon; the ship cell
	/// repeats this layout before its extra buttons.
	/// </summary>
	GameObject GoodsCellPrefab()
	{
		GameObject go = Prefab(prefabs, "GoodsCell");
		GoodsCell cell = go.AddComponent<GoodsCell>();
		Set(cell, "m_buyGoldBtn", ButtonObj(cell, go, "ItemUpgradeGoldBtn", "m_buyGoldBtnObj"));
		GameObject gold = ObjOf(cell, "m_buyGoldBtnObj");
		Set(cell, "m_buyGoldLabel", Child<UILabel>(gold, "m_buyGoldLabel"));
		Set(cell, "m_matSprite", Child<UISprite>(gold, "m_matSprite"));
		Set(cell, "m_buyMatLabel", Child<UILabel>(gold, "m_buyMatLabel"));
		Set(cell, "m_buyDiamondBtn", ButtonObj(cell, go, "ItemUpgradeDiamondBtn", "m_buyDiamondBtnObj"));
		Set(cell, "m_buyDiamondLabel", Child<UILabel>(ObjOf(cell, "m_buyDiamondBtnObj"), "m_buyDiamondLabel"));
		Badge(cell, go);
		return go;
	}

	GameObject CaptainCellPrefab()
	{
		GameObject go = Prefab(prefabs, "CaptainCell");
		CaptainCell cell = go.AddComponent<CaptainCell>();
		// The one upgrade button holds both the price sprite and the price label.
		Set(cell, "m_upgradeBtn", ButtonObj(cell, go, "CaptainUpgradeBtn", "m_upgradeBtnObj"));
		GameObject upgrade = ObjOf(cell, "m_upgradeBtnObj");
		Set(cell, "m_priceSprite", Child<UISprite>(upgrade, "m_priceSprite"));
		Set(cell, "m_priceLabel", Child<UILabel>(upgrade, "m_priceLabel"));
		Badge(cell, go);
		return go;
	}

	GameObject ShipCellPrefab()
	{
		GameObject go = Prefab(prefabs, "ShipCell");
		ShipCell cell = go.AddComponent<ShipCell>();
		Set(cell, "m_buyGoldBtn", ButtonObj(cell, go, "ShipBuyGoldBtn", "m_buyGoldBtnObj"));
		GameObject gold = ObjOf(cell, "m_buyGoldBtnObj");
		Set(cell, "m_buyGoldLabel", Child<UILabel>(gold, "m_buyGoldLabel"));
		Set(cell, "m_matSprite", Child<UISprite>(gold, "m_matSprite"));
		Set(cell, "m_buyMatLabel", Child<UILabel>(gold, "m_buyMatLabel"));
		Set(cell, "m_buyDiamondBtn", ButtonObj(cell, go, "ShipBuyDiamondBtn", "m_buyDiamondBtnObj"));
		Set(cell, "m_buyDiamondLabel", Child<UILabel>(ObjOf(cell, "m_buyDiamondBtnObj"), "m_buyDiamondLabel"));
		Set(cell, "m_stanbyBtnBtn", ButtonObj(cell, go, "ShipStanbyBtn", "m_stanbyBtnObj"));
		Set(cell, "m_stanbyBtnLabel", Child<UILabel>(ObjOf(cell, "m_stanbyBtnObj"), "m_stanbyBtnLabel"));
		// The ship in use shows a button that nothing binds.
		Set(cell, "m_useBtnBtn", ButtonObj(cell, go, "ShipUseBtn", "m_useBtnObj"));
		Set(cell, "m_useBtnLabel", Child<UILabel>(ObjOf(cell, "m_useBtnObj"), "m_useBtnLabel"));
		// The lock is stored as a plain GameObject; no UIButton is fetched for it.
		Set(cell, "m_lockBtnObj", Child(go, "ShipLockBtn"));
		Badge(cell, go);
		return go;
	}

	/// <summary>A button object of the cell named after the handler it calls, also set as the
	/// cell's objField; returns its UIButton for the cell's button field.</summary>
	static UIButton ButtonObj(MonoBehaviour cell, GameObject go, string name, string objField)
	{
		UIButton button = Child<UIButton>(go, name);
		// Storing the GameObject here is what lets ObjOf find the button's children right after
		// this call returns.
		Set(cell, objField, button.gameObject);
		return button;
	}

	/// <summary>The cell's "affordable" icon, hidden until the cell shows it.</summary>
	static void Badge(MonoBehaviour cell, GameObject go)
	{
		GameObject badge = Child(go, "m_confirmIcon");
		Set(cell, "m_confirmIcon", badge);
		Hide(badge);
	}

	static GameObject ObjOf(MonoBehaviour cell, string objField)
	{
		// The cast expects the GameObject that ButtonObj stored, so every lookup through ObjOf
		// must come after the ButtonObj call for the same field; a field holding another type
		// would make the cast throw InvalidCastException.
		return (GameObject)Get(cell, objField);
	}
}
