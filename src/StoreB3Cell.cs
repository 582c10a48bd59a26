using UnityEngine;

/// <summary>
/// One pet row of shop page 3: the pet's name, level and what it gives, and the diamond price of
/// buying it or of its next level; the button goes to StoreRoot.IngamePurchase(3, petIdx) and is
/// gone at Pet.Level.MAX.
/// </summary>
public class StoreB3Cell : MonoBehaviour
{
	int			m_petIdx;
	public int	petIdx		{ get { return m_petIdx; } }

	[SerializeField] UILabel	m_nameLabel;
	[SerializeField] UILabel	m_infoLabel;
	[SerializeField] UILabel	m_priceLabel;
	[SerializeField] UILabel	m_btnLabel;
	[SerializeField] UILabel	m_maxLabel;
	[SerializeField] UIButton	m_buyBtn;

	public void Create(StoreRoot storeRoot, int petIdx)
	{
		m_petIdx = petIdx;

		EventDelegate.Parameter tapParam = new EventDelegate.Parameter();
		tapParam.value = 3;

		EventDelegate.Parameter sellParam = new EventDelegate.Parameter();
		sellParam.obj = this;
		sellParam.field = "petIdx";
		sellParam.expectedType = typeof(int);

		EventDelegate buyDelegate = new EventDelegate(storeRoot, "IngamePurchase");
		buyDelegate.parameters[0] = tapParam;
		buyDelegate.parameters[1] = sellParam;
		EventDelegate.Add(m_buyBtn.onClick, buyDelegate);

		m_maxLabel.text = LocalTable.text("UI_SHOP_MAX");
		UpdateCell();
	}

	public void UpdateCell()
	{
		UserSaveData userSaveData = Singleton<GameManager>.instance.userSaveData;
		bool owned = userSaveData.GetPetData(m_petIdx);
		int level = owned ? userSaveData.GetPetLevel(m_petIdx) : 0;

		// Before it is bought the row tells what the pet gives at level 1.
		int shownLevel = owned ? level : 1;
		string name = LocalTable.text(PetListTable.petName(m_petIdx));
		m_nameLabel.text = owned ? string.Format("Lv.{0} {1}", level, name) : name;
		m_infoLabel.text = string.Format(LocalTable.text(string.Format("PET{0}_INFO2", m_petIdx)),
			PetUpgradeTable.valueX(m_petIdx, shownLevel), PetUpgradeTable.valueY(m_petIdx, shownLevel));

		bool max = owned && level >= (int)Pet.Level.MAX;
		NGUITools.SetActive(m_maxLabel.gameObject, max);
		NGUITools.SetActive(m_buyBtn.gameObject, !max);
		if (!max)
		{
			m_btnLabel.text = LocalTable.text(owned ? "BT_SHOP_UPGRADE" : "BT_SHOP_BUY");
			m_priceLabel.text = string.Format("{0:##,#}", PetUpgradeTable.upgradDiamond(m_petIdx, level + 1));
		}
	}
}
