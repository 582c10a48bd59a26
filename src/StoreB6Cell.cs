using UnityEngine;

/// <summary>
/// One diamond pack of shop page 6: how many diamonds and what it costs; the buy button goes to the
/// store through StoreRoot.Purchase.
/// </summary>
public class StoreB6Cell : MonoBehaviour
{
	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] UILabel	m_diamondLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UIButton	m_buyBtn;

	int			m_stockIdx;
	public int	stockIdx	{ get { return m_stockIdx; } }

	public void SetStock(int stockIdx)
	{
		m_stockIdx = stockIdx;

		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = this;
		param.field = "stockIdx";
		param.expectedType = typeof(int);

		// Added once: the list refuses a second delegate making the same call.
		EventDelegate buyDelegate = new EventDelegate(m_storeRoot, "Purchase");
		buyDelegate.parameters[0] = param;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		string key = StockTable.key(stockIdx);
		m_diamondLabel.text = string.Format(LocalTable.text("UI_SHOP_DIA_AMOUNT"), string.Format("{0:##,#}", StockTable.diaAmount(key)));
		m_priceLabel.text = string.Format(LocalTable.text("UI_SHOP_PRICE"), string.Format("{0:##,#}", StockTable.price(key)));
	}
}
