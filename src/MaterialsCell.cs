using UnityEngine;
using DG.Tweening;

/// <summary>
/// One row of the materials page: a material's stock, its sale value and exchange fee, with its
/// sell, exchange and exchange-all buttons wired to the GameManager handlers.
/// </summary>
public class MaterialsCell : MonoBehaviour {

	GameManager		m_gameManager;

	int		m_matIdx;
	public int	matIdx		{ get { return m_matIdx; } set { m_matIdx = value; } }

	long	m_matPrice;
	public long	matPrice	{ get { return m_matPrice; } }

	// The material this one is exchanged into; 0 for the last material, which MatAllExBtn ignores.
	int		m_exchangeIdx;
	public int	exchangeIdx	{ get { return m_exchangeIdx; } }

	[SerializeField] private UISprite	m_matSprite;
	[SerializeField] private GameObject	m_GoldEffectPrefab;
	[SerializeField] private GameObject	m_ChangeEffectPrefab;
	[SerializeField] private UILabel	m_nameLabel;
	[SerializeField] private UILabel	m_priceLabel;
	[SerializeField] private UILabel	m_goldLabel;
	[SerializeField] private UILabel	m_exchangeLabel;
	[SerializeField] private UIButton	m_SellBtn;
	[SerializeField] private GameObject	m_ExBtnObj;
	[SerializeField] private UIButton	m_ExBtn;
	[SerializeField] private UILabel	m_ExLabel;
	[SerializeField] private GameObject	m_AllExBtnObj;
	[SerializeField] private UIButton	m_AllExBtn;
	[SerializeField] private UILabel	m_AllExLabel;

	public void	Create( int matIdx ) {

		m_gameManager = Singleton<GameManager>.instance;

		m_matIdx = matIdx;
		m_matPrice = MaterialsTable.sellGold(matIdx);
		m_exchangeIdx = MaterialsTable.exchangMaterialsIdx(matIdx);

		// The parameters are read by name at click time, as in FishsaleCell.
		EventDelegate.Parameter idxParam = new EventDelegate.Parameter();
		idxParam.obj = this.gameObject.GetComponent<MaterialsCell>();
		idxParam.field = "matIdx";
		idxParam.expectedType = typeof(int);

		EventDelegate.Parameter priceParam = new EventDelegate.Parameter();
		priceParam.obj = this.gameObject.GetComponent<MaterialsCell>();
		priceParam.field = "matPrice";
		priceParam.expectedType = typeof(long);

		EventDelegate.Parameter exchangeIdxParam = new EventDelegate.Parameter();
		exchangeIdxParam.obj = this.gameObject.GetComponent<MaterialsCell>();
		exchangeIdxParam.field = "exchangeIdx";
		exchangeIdxParam.expectedType = typeof(int);

		EventDelegate clickDelegate = new EventDelegate(m_gameManager, "MatSellBtn");
		clickDelegate.parameters[0] = idxParam;
		clickDelegate.parameters[1] = priceParam;
		EventDelegate.Add(m_SellBtn.onClick, clickDelegate);

		clickDelegate = new EventDelegate(m_gameManager, "MatExBtn");
		clickDelegate.parameters[0] = idxParam;
		EventDelegate.Add(m_ExBtn.onClick, clickDelegate);

		// Exchange-all fills the next material from this one and every material below it.
		clickDelegate = new EventDelegate(m_gameManager, "MatAllExBtn");
		clickDelegate.parameters[0] = exchangeIdxParam;
		EventDelegate.Add(m_AllExBtn.onClick, clickDelegate);

		m_matSprite.spriteName = MaterialsTable.spriteName(matIdx);
		m_priceLabel.text = string.Format( LocalTable.text("UI_MAT_PRICE"), m_matPrice);
		m_AllExLabel.text = LocalTable.text("BT_MAT_EXCHANGE_ALL");

		// The last material has nothing to be exchanged into.
		if (m_exchangeIdx == 0) {
			NGUITools.SetActive(m_ExBtnObj, false);
			NGUITools.SetActive(m_AllExBtnObj, false);
			NGUITools.SetActive(m_exchangeLabel.gameObject, false);
		}

		UpdateMatData();
	}

	/// <summary>
	/// Count, stack value and the exchange fee after the captain's ability 10 discount.
	/// </summary>
	public void	UpdateMatData() {

		int	matnum = m_gameManager.GetMaterialsNumber(m_matIdx);
		long	price = m_matPrice * matnum;

		m_nameLabel.text = string.Format( LocalTable.text("UI_MAT_AMOUNT"), LocalTable.text("MAT_NAME_" + m_matIdx), matnum);

		if (price > 0) {
			m_goldLabel.text = string.Format( "{0:##,#}", price);
		} else {
			m_goldLabel.text = "0";
		}

		if (m_exchangeIdx != 0) {
			long	fee = MaterialsTable.exchangingGold(m_matIdx);
			int	level = m_gameManager.userSaveData.GetCaptainLevel(10);
			fee -= (int)(fee / 100f * CaptainUpgradeTable.valueX(10, level));

			m_exchangeLabel.text = string.Format( LocalTable.text("UI_MAT_EXCHANGE"), MaterialsTable.exchangingRate(m_matIdx), LocalTable.text("MAT_NAME_" + m_exchangeIdx));
			m_ExLabel.text = string.Format( "{0:#,0}", fee);
		}
	}

	public void	AddMatEffect() {
		// As AddFishEffect: a new punch only when none was running.
		if (m_matSprite.gameObject.transform.DOComplete() == 0) {
			m_matSprite.gameObject.transform.DOPunchScale( new Vector3(0.2f, 0.2f), 0.3f, 10, 1.0f);
		}
	}

	public void	SellMatEffect() {
		NGUITools.AddChild(m_matSprite.gameObject, m_GoldEffectPrefab);
	}

	public void	ChangeMatEffect() {
		NGUITools.AddChild(m_matSprite.gameObject, m_ChangeEffectPrefab);
	}

	public void	ChangeAddMatEffect() {
		AddMatEffect();
	}
}
