// The shop's pages (rows built from the cell prefabs into each page's grid, the hero and potion
// ad buttons, the diamond packs) and the daily reward popup's claim button.
//
// Tap paths:
//   Game/UI/Popups/StoreRoot/StoreBnRoot/m_scrollViewGrid/#i/m_buyBtn     row i's buy (n = 1..5)
//   Game/UI/Popups/StoreRoot/StoreB4Root/m_scrollViewGrid/#i/m_useBtn     use potion i + 1
//   Game/UI/Popups/StoreRoot/StoreB2Root/AdBtn, StoreB4Root/AdBtn
//   Game/UI/Popups/StoreRoot/StoreB6Root/StoreB6CellN/m_buyBtn            diamond pack N
//   Game/UI/Popups/DailyRewardPopup/ClaimBtn
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	void BuildShop()
	{
		MonoBehaviour b1 = ShopPage<StoreB1Cell>("m_storeB1Root", "m_packageCellPrefab");
		GameObject sale = Button(b1.gameObject, "BuyPackage", gameManager, "BuyPackage");
		Label(sale, "m_saleLabel", LocalTable.text(StockTable.key((int)StockTable.Key.P_DIA_HP_LEVEL)));
		MonoBehaviour b2 = ShopPage<StoreB2Cell>("m_storeB2Root", "m_heroCellPrefab");
		MonoBehaviour b3 = ShopPage<StoreB3Cell>("m_storeB3Root", "m_petCellPrefab");
		// The price (and the pet's buy or upgrade word) is on the button, which goes once the hero
		// is owned or the pet at its last level.
		PriceOnButton((GameObject)Get(b2, "m_heroCellPrefab"), "m_priceLabel");
		PriceOnButton((GameObject)Get(b3, "m_petCellPrefab"), "m_priceLabel", "m_btnLabel");
		MonoBehaviour b4 = ShopPage<StoreB4Cell>("m_storeB4Root", "m_potionCellPrefab");
		ShopPage<StoreB5Cell>("m_storeB5Root", "m_goldCellPrefab");
		AdButton(b2);
		AdButton(b4);
		Set(b4, "m_potionIcon", potionIcon);

		foreach (StoreB6Cell cell in (StoreB6Cell[])Get(Get(storeRoot, "m_storeB6Root"), "m_storeB6Cell"))
			Set(cell, "m_storeRoot", storeRoot);

		GameObject claim = Button(dailyRewardPopup.gameObject, "ClaimBtn", dailyRewardPopup, "ClaimBtn");
		Set(dailyRewardPopup, "m_claimBtn", claim.GetComponent<UIButton>());
		Set(dailyRewardPopup, "m_claimLabel", Label(claim, "m_claimLabel", ""));
		Set(dailyRewardPopup, "m_dailyIcon", dailyIcon);
	}

	/// <summary>A shop page: its grid and its row prefab (a TCell whose widgets the filler
	/// adds).</summary>
	MonoBehaviour ShopPage<TCell>(string pageField, string prefabField) where TCell : Component
	{
		MonoBehaviour page = (MonoBehaviour)Get(storeRoot, pageField);
		Set(page, "m_storeRoot", storeRoot);
		Set(page, "m_scrollViewGrid", Grid(page.gameObject).gameObject);
		GameObject prefab = Prefab(prefabs, typeof(TCell).Name);
		prefab.AddComponent<TCell>();
		Set(page, prefabField, prefab);
		return page;
	}

	static void PriceOnButton(GameObject prefab, params string[] labels)
	{
		MonoBehaviour cell = prefab.GetComponent<MonoBehaviour>();
		GameObject buy = Child(prefab, "m_buyBtn");
		Set(cell, "m_buyBtn", buy.AddComponent<UIButton>());
		foreach (string label in labels)
			Set(cell, label, Label(buy, label, ""));
	}

	static void AdButton(MonoBehaviour page)
	{
		GameObject ad = Button(page.gameObject, "AdBtn", page, "AdBtn");
		Set(page, "m_adBtn", ad.GetComponent<UIButton>());
		Set(page, "m_adLabel", Label(ad, "m_adLabel", ""));
	}
}
