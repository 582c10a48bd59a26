using UnityEngine;

/// <summary>
/// One potion row of shop page 4: what the potion does, how many the player has, a buy button
/// (StoreRoot.IngamePurchase(4, potionIdx)) and a use button (StoreB4Root.PotionUseBtn).
/// </summary>
public class StoreB4Cell : MonoBehaviour
{
	// What StoreRoot.IngamePurchase charges for any potion.
	const int	POTION_DIAMOND = 3;

	int			m_potionIdx;
	public int	potionIdx	{ get { return m_potionIdx; } }

	[SerializeField] UILabel	m_nameLabel;
	[SerializeField] UILabel	m_descLabel;
	[SerializeField] UILabel	m_countLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UIButton	m_buyBtn;
	[SerializeField] UIButton	m_useBtn;

	public void Create(StoreRoot storeRoot, StoreB4Root storeB4Root, int potionIdx)
	{
		m_potionIdx = potionIdx;

		EventDelegate.Parameter tapParam = new EventDelegate.Parameter();
		tapParam.value = 4;

		EventDelegate.Parameter sellParam = new EventDelegate.Parameter();
		sellParam.obj = this;
		sellParam.field = "potionIdx";
		sellParam.expectedType = typeof(int);

		EventDelegate buyDelegate = new EventDelegate(storeRoot, "IngamePurchase");
		buyDelegate.parameters[0] = tapParam;
		buyDelegate.parameters[1] = sellParam;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		EventDelegate useDelegate = new EventDelegate(storeB4Root, "PotionUseBtn");
		useDelegate.parameters[0] = sellParam;
		EventDelegate.Add(m_useBtn.onClick, useDelegate);

		m_nameLabel.text = LocalTable.text(string.Format("UI_SHOP_POTION_NAME_{0}", potionIdx));
		// The same arguments as the potion bar's tooltip: potion 4 triples for 180 min, the others
		// double for 30 min.
		m_descLabel.text = string.Format(LocalTable.text(string.Format("UI_SHOP_POTION_ITEM{0}_DESC", potionIdx)),
			StoreB4Root.PotionMinutes(potionIdx), potionIdx == 4 ? 3 : 2);
		m_priceLabel.text = POTION_DIAMOND.ToString();

		UpdateCell();
	}

	public void UpdateCell()
	{
		int count = Singleton<GameManager>.instance.userSaveData.GetPotionData(m_potionIdx);
		m_countLabel.text = string.Format("x{0}", count);
		m_useBtn.isEnabled = count > 0;
	}
}
