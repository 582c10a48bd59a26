using UnityEngine;
using System.Text;
using DG.Tweening;

/// <summary>
/// One row of the captain page, keyed by ability (1 to 11): its level and percent value, and the
/// upgrade button with its black pearl or diamond price.
/// </summary>
public class CaptainCell : MonoBehaviour
{
	private GameManager m_gameManager;

	private int m_abilityIdx;
	public int abilityIdx { get { return m_abilityIdx; } set { m_abilityIdx = value; } }
	private int m_abilityLevel;

	[SerializeField] GameObject m_AbilityBoxObj;
	[SerializeField] UILabel m_nameLabel;
	[SerializeField] UILabel m_valueLabel;
	[SerializeField] GameObject m_upgradeBtnObj;
	[SerializeField] UIButton m_upgradeBtn;
	[SerializeField] UISprite m_priceSprite;
	[SerializeField] UILabel m_priceLabel;
	[SerializeField] GameObject m_confirmIcon;
	Vector3 m_originPos;
	[SerializeField] GameObject m_levelUpPrefab;

	private bool m_nextLevel = false;
	private int m_needBlackPearl = 0;

	public void Create(int abilityIdx)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_abilityIdx = abilityIdx;
		m_abilityLevel = m_gameManager.userSaveData.GetCaptainLevel(abilityIdx);

		// The handler reads abilityIdx from this component at click time.
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = gameObject.GetComponent<CaptainCell>();
		param.field = "abilityIdx";
		param.expectedType = typeof(int);

		EventDelegate myDelegateEvent = new EventDelegate(m_gameManager, "CaptainUpgradeBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_upgradeBtn.onClick, myDelegateEvent);

		m_originPos = m_confirmIcon.transform.localPosition;

		UpdateCell();
	}

	/// <summary>
	/// Refreshes after an upgrade; a level change plays the level-up effect once.
	/// </summary>
	public void UpdateCell()
	{
		int abilityLevel = m_gameManager.userSaveData.GetCaptainLevel(m_abilityIdx);
		if (m_abilityLevel != abilityLevel)
		{
			m_abilityLevel = abilityLevel;
			NGUITools.AddChild(m_AbilityBoxObj, m_levelUpPrefab);
		}

		// A missing row for the next level means the ability is at its last level.
		m_nextLevel = CaptainUpgradeTable.key(m_abilityIdx, m_abilityLevel + 1) != null;

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("LV.{0} {1}", m_abilityLevel, LocalTable.text("CAPTAIN_NAME_" + m_abilityIdx));
		m_nameLabel.text = sb.ToString();

		int value = CaptainUpgradeTable.valueX(m_abilityIdx, m_abilityLevel);

		if (m_nextLevel)
		{
			int value2 = CaptainUpgradeTable.valueX(m_abilityIdx, m_abilityLevel + 1);
			m_valueLabel.text = string.Format(LocalTable.text("UI_CAPTAIN_INFO1"), value, value2);

			// An ability with a black pearl price is bought with pearls, any other with diamonds.
			m_needBlackPearl = CaptainUpgradeTable.upgradBlackPearl(m_abilityIdx, m_abilityLevel + 1);
			if (m_needBlackPearl > 0)
			{
				m_priceSprite.spriteName = "ui_icon_ston";
				m_priceLabel.text = string.Format("{0:#,0}", m_needBlackPearl);
			}
			else
			{
				m_priceSprite.spriteName = "ui_icon_jem";
				m_priceLabel.text = string.Format("{0:#,0}", CaptainUpgradeTable.upgradDiamond(m_abilityIdx, m_abilityLevel + 1));
			}
		}
		else
		{
			m_valueLabel.text = string.Format(LocalTable.text("UI_CAPTAIN_INFO2"), value);
			NGUITools.SetActive(m_upgradeBtnObj, false);
		}

		CellIconUpdate();
	}

	/// <summary>
	/// Shows the bouncing icon while the next level can be paid with black pearls, as the captain
	/// menu badge counts.
	/// </summary>
	public bool CellIconUpdate()
	{
		if (m_nextLevel == true
			&& m_needBlackPearl > 0
			&& m_gameManager.userSaveData.blackPearl >= m_needBlackPearl)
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
