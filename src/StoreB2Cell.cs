using UnityEngine;

/// <summary>
/// One hero row of shop page 2: the hero's name and diamond price, or that it is already on the
/// ship; the buy button goes to StoreRoot.IngamePurchase(2, heroIdx).
/// </summary>
public class StoreB2Cell : MonoBehaviour
{
	int			m_heroIdx;
	public int	heroIdx		{ get { return m_heroIdx; } }

	[SerializeField] UILabel	m_nameLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UILabel	m_ownedLabel;
	[SerializeField] UIButton	m_buyBtn;

	public void Create(StoreRoot storeRoot, int heroIdx)
	{
		m_heroIdx = heroIdx;

		EventDelegate.Parameter tapParam = new EventDelegate.Parameter();
		tapParam.value = 2;

		EventDelegate.Parameter sellParam = new EventDelegate.Parameter();
		sellParam.obj = this;
		sellParam.field = "heroIdx";
		sellParam.expectedType = typeof(int);

		EventDelegate buyDelegate = new EventDelegate(storeRoot, "IngamePurchase");
		buyDelegate.parameters[0] = tapParam;
		buyDelegate.parameters[1] = sellParam;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		m_nameLabel.text = LocalTable.text(string.Format("UI_SHOP_HERO_NAME_{0}", heroIdx));
		m_priceLabel.text = string.Format("{0:##,#}", HeroListTable.buyDiamond(heroIdx));
		m_ownedLabel.text = LocalTable.text("UI_SHOP_OWNED");

		UpdateCell();
	}

	/// <summary>
	/// IngamePurchase does not ask whether the hero is owned, so an owned hero loses its buy button.
	/// </summary>
	public void UpdateCell()
	{
		bool owned = Singleton<GameManager>.instance.userSaveData.GetHeroData(m_heroIdx);
		NGUITools.SetActive(m_ownedLabel.gameObject, owned);
		NGUITools.SetActive(m_buyBtn.gameObject, !owned);
	}
}
