using UnityEngine;
using System.Text;
using DG.Tweening;

/// <summary>
/// One row of the gear page, keyed by item (1 fishery, 2 storage, 3 fishnet, 4 bait): its level and
/// value, and the gold-and-material and diamond upgrade buttons.
/// </summary>
public class GoodsCell : MonoBehaviour
{
	private GameManager m_gameManager;

	private int m_itemIdx;
	public int itemIdx { get { return m_itemIdx; } set { m_itemIdx = value; } }
	private int m_itemLevel;

	[SerializeField] GameObject m_ItemBoxObj;
	[SerializeField] UILabel m_nameLabel;
	[SerializeField] UILabel m_valueLabel;
	[SerializeField] GameObject m_buyGoldBtnObj;
	[SerializeField] UIButton m_buyGoldBtn;
	[SerializeField] UILabel m_buyGoldLabel;
	[SerializeField] UISprite m_matSprite;
	[SerializeField] UILabel m_buyMatLabel;
	[SerializeField] GameObject m_buyDiamondBtnObj;
	[SerializeField] UIButton m_buyDiamondBtn;
	[SerializeField] UILabel m_buyDiamondLabel;
	[SerializeField] GameObject m_confirmIcon;
	Vector3 m_originPos;
	[SerializeField] GameObject m_levelUpPrefab;

	private bool m_nextLevel = false;
	private long m_needGold = 0;
	private int m_needMatIdx = 0;
	private int m_needMat = 0;

	public void Create(int itemIdx)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_itemIdx = itemIdx;
		m_itemLevel = m_gameManager.GetItemLevel(itemIdx);

		// The handlers read itemIdx from this component at click time.
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = gameObject.GetComponent<GoodsCell>();
		param.field = "itemIdx";
		param.expectedType = typeof(int);

		EventDelegate myDelegateEvent = new EventDelegate(m_gameManager, "ItemUpgradeGoldBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyGoldBtn.onClick, myDelegateEvent);

		myDelegateEvent = new EventDelegate(m_gameManager, "ItemUpgradeDiamondBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyDiamondBtn.onClick, myDelegateEvent);

		m_originPos = m_confirmIcon.transform.localPosition;

		UpdateCell();
	}

	/// <summary>
	/// Refreshes after an upgrade; a level change plays the level-up effect once.
	/// </summary>
	public void UpdateCell()
	{
		int itemLevel = m_gameManager.GetItemLevel(m_itemIdx);
		if (m_itemLevel != itemLevel)
		{
			m_itemLevel = itemLevel;
			NGUITools.AddChild(m_ItemBoxObj, m_levelUpPrefab);
		}

		// A missing row for the next level means the item is at its last level.
		m_nextLevel = ItemUpgradeTable.key(m_itemIdx, m_itemLevel + 1) != null;

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("LV.{0} {1}", m_itemLevel, LocalTable.text("ITEM_NAME_" + m_itemIdx));
		m_nameLabel.text = sb.ToString();

		if (m_nextLevel)
		{
			m_valueLabel.text = string.Format(LocalTable.text("UI_ITEM_INFO" + m_itemIdx), GetItemValue(m_itemLevel), GetItemValue(m_itemLevel + 1));
			m_buyDiamondLabel.text = string.Format("{0:##,#}", ItemUpgradeTable.upgradDiamond(m_itemIdx, m_itemLevel + 1));
		}
		else
		{
			m_valueLabel.text = string.Format(LocalTable.text("UI_ITEM_INFO" + m_itemIdx + "_MAX"), GetItemValue(m_itemLevel));
			NGUITools.SetActive(m_buyGoldBtnObj, false);
			NGUITools.SetActive(m_buyDiamondBtnObj, false);
		}

		UpdateCellMat();
		CellIconUpdate();
	}

	/// <summary>
	/// The fish hold grows by 20% of its base per hero, as GameManager computes the limit.
	/// </summary>
	private int GetItemValue(int level)
	{
		int value = ItemUpgradeTable.upgradeValueX(m_itemIdx, level);

		if (m_itemIdx == 1 && m_gameManager.userSaveData.GetHeroCount() > 0)
			value += (int)(value * (m_gameManager.userSaveData.GetHeroCount() * 0.2f));

		return value;
	}

	/// <summary>
	/// Gold and material costs of the next level after the captain discounts (ability 9 on gold,
	/// 3 on materials, as GameManager charges them), with the materials held.
	/// </summary>
	public void UpdateCellMat()
	{
		if (!m_nextLevel)
			return;

		int level = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
		int x = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, level);
		long gold = ItemUpgradeTable.upgradGold(m_itemIdx, m_itemLevel + 1);
		m_needGold = gold - (long)((gold / 100f) * x);
		m_buyGoldLabel.text = string.Format("{0:#,0}", m_needGold);

		int level2 = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.COLLECT);
		int x2 = CaptainUpgradeTable.valueX(CaptainIndex.COLLECT, level2);
		m_needMatIdx = ItemUpgradeTable.requireMaterialsIdx(m_itemIdx, m_itemLevel + 1);
		m_needMat = ItemUpgradeTable.requireMaterialsValue(m_itemIdx, m_itemLevel + 1);
		m_needMat -= (int)((m_needMat / 100f) * x2);
		m_matSprite.spriteName = MaterialsTable.spriteName(m_needMatIdx);
		m_buyMatLabel.text = string.Format("{0}/{1}", m_gameManager.GetMaterialsNumber(m_needMatIdx), m_needMat);
	}

	/// <summary>
	/// True when the next level can be paid with gold and materials, showing the bouncing icon.
	/// </summary>
	public bool CellIconUpdate()
	{
		if (m_nextLevel == true
			&& m_gameManager.userSaveData.gold >= m_needGold
			&& m_gameManager.GetMaterialsNumber(m_needMatIdx) >= m_needMat)
		{
			if (m_confirmIcon.activeSelf == false)
			{
				NGUITools.SetActive(m_confirmIcon, true);
				m_confirmIcon.transform.localPosition = m_originPos;
				if (m_confirmIcon.transform.DOComplete() == 0)
					m_confirmIcon.transform.DOLocalJump(m_confirmIcon.transform.localPosition, 10, 1, 0.5f).SetLoops(-1);
			}

			return true;
		}
		else
		{
			if (m_confirmIcon.activeSelf == true)
			{
				m_confirmIcon.transform.DOKill();
				NGUITools.SetActive(m_confirmIcon, false);
			}

			return false;
		}
	}
}
