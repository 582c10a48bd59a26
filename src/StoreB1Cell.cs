using UnityEngine;

/// <summary>
/// One package row of shop page 1: the package's name, its price and whether it was bought; the buy
/// button goes to the store through StoreRoot.Purchase.
/// </summary>
public class StoreB1Cell : MonoBehaviour
{
	StoreRoot	m_storeRoot;

	int			m_stockIdx;
	public int	stockIdx	{ get { return m_stockIdx; } }

	[SerializeField] UILabel	m_nameLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UILabel	m_boughtLabel;
	[SerializeField] UIButton	m_buyBtn;

	public void Create(StoreRoot storeRoot, int stockIdx)
	{
		m_storeRoot = storeRoot;
		m_stockIdx = stockIdx;

		// The store reads the stock index from this cell when tapped.
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = this;
		param.field = "stockIdx";
		param.expectedType = typeof(int);

		EventDelegate buyDelegate = new EventDelegate(m_storeRoot, "Purchase");
		buyDelegate.parameters[0] = param;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		string key = StockTable.key(stockIdx);
		m_nameLabel.text = LocalTable.text(key);
		m_priceLabel.text = string.Format(LocalTable.text("UI_SHOP_PRICE"), string.Format("{0:##,#}", StockTable.price(key)));
		m_boughtLabel.text = LocalTable.text("UI_SHOP_PURCHASED");

		UpdateCell();
	}

	/// <summary>
	/// A bought package stays on sale; buying it again gives its heroes and pets but no diamonds.
	/// </summary>
	public void UpdateCell()
	{
		NGUITools.SetActive(m_boughtLabel.gameObject, Singleton<GameManager>.instance.userSaveData.GetPurchasedData(m_stockIdx));
	}
}
