using UnityEngine;

/// <summary>
/// One gold pack row of shop page 5: the gold it gives now and its diamond price; the buy button
/// goes to StoreRoot.IngamePurchase(5, goldIdx).
/// </summary>
public class StoreB5Cell : MonoBehaviour
{
	int			m_goldIdx;
	public int	goldIdx		{ get { return m_goldIdx; } }

	[SerializeField] UILabel	m_goldLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UIButton	m_buyBtn;

	public void Create(StoreRoot storeRoot, int goldIdx)
	{
		m_goldIdx = goldIdx;

		EventDelegate.Parameter tapParam = new EventDelegate.Parameter();
		tapParam.value = 5;

		EventDelegate.Parameter sellParam = new EventDelegate.Parameter();
		sellParam.obj = this;
		sellParam.field = "goldIdx";
		sellParam.expectedType = typeof(int);

		EventDelegate buyDelegate = new EventDelegate(storeRoot, "IngamePurchase");
		buyDelegate.parameters[0] = tapParam;
		buyDelegate.parameters[1] = sellParam;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		m_priceLabel.text = string.Format("{0:##,#}", StockGoldTable.buyDiamond(goldIdx));

		UpdateCell();
	}

	/// <summary>
	/// The pack grows with the ship and crew, as StoreRoot.IngamePurchase scales it when bought.
	/// </summary>
	public void UpdateCell()
	{
		long gold = StockGoldTable.goldValue(m_goldIdx);
		float increase = GoldIncreaseTable.increase(Singleton<GameManager>.instance.userSaveData.GetGoldIncrease());
		m_goldLabel.text = string.Format("{0:##,#}", (long)(gold * increase));
	}
}
