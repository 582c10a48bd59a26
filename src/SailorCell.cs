/*
 * Drives one row of the sailor list. Create fills it once, either as an owned sailor with a model,
 * level name and material-gain text, or as a hire row at level 0, and wires its gold and diamond
 * buttons to GameManager handlers. UpdateCell redraws the row for a new level, and CellIconUpdate
 * shows a bouncing confirm icon while the cached gold price is affordable. Create must run first,
 * since it fetches the singletons and records the icon position that the other methods use.
 */
using UnityEngine;
using System.Text;
using DG.Tweening;

public class SailorCell : MonoBehaviour
{
	private GameManager m_gameManager;
	private SailorCreator m_sailorCreator;
	private Sailor m_sailor;
	
	private int m_sailorIdx;
	/// <summary>
	/// A property, so the button parameters set up in Create can read the current index by name
	/// when a click happens.
	/// </summary>
	public int sailorIdx { get { return m_sailorIdx; } set { m_sailorIdx = value; } }
	private int m_sailorLevel;
	
	[SerializeField] GameObject m_BuySailorObj;
	[SerializeField] GameObject m_SailorBoxObj;
	[SerializeField] UILabel m_nameLabel;
	[SerializeField] UILabel m_upgradeNameLabel;
	[SerializeField] GameObject m_buyGoldBtnObj;
	[SerializeField] UIButton m_buyGoldBtn;
	[SerializeField] UILabel m_buyGoldLabel;
	[SerializeField] GameObject m_buyDiamondBtnObj;
	[SerializeField] UIButton m_buyDiamondBtn;
	[SerializeField] UILabel m_buyDiamondLabel;
	[SerializeField] GameObject m_confirmIcon;
	Vector3 m_originPos;
	[SerializeField] GameObject m_levelUpPrefab;
	
	/// <summary>
	/// True when the upgrade table has a row for the next level; a hire row at level 0 therefore
	/// checks level 1.
	/// </summary>
	private bool m_nextLevel = false;
	/// <summary>
	/// Discounted gold cost of the next level, cached so CellIconUpdate can compare it with the
	/// player's gold.
	/// </summary>
	private long m_needGold = 0;
	
	public void Create(int sailorIdx, int sailorLevel, bool bHave)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_sailorCreator = Singleton<SailorCreator>.instance;
		m_sailorIdx = sailorIdx;
		m_sailorLevel = sailorLevel;
		
		// NGUI reads the member named in this parameter when a click fires and passes its value to
		// the handler; both buttons share this one parameter.
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = gameObject.GetComponent<SailorCell>();
		param.field = "sailorIdx";
		param.expectedType = typeof(int);
		
		EventDelegate myDelegateEvent = new EventDelegate(m_gameManager, "SailorBuyGoldBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyGoldBtn.onClick, myDelegateEvent);
		
		myDelegateEvent = new EventDelegate(m_gameManager, "SailorBuyDiamondBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyDiamondBtn.onClick, myDelegateEvent);
		
		m_nextLevel = false;
		if (SailorUpgradeTable.key(sailorIdx, sailorLevel + 1) != null)
		{
			m_nextLevel = true;
		}
		
		if (bHave)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("LV.{0} {1}", sailorLevel, LocalTable.text(SailorTable.nickName(sailorIdx)));
			m_nameLabel.text = sb.ToString();
			NGUITools.SetActive(m_BuySailorObj, false);
			GameObject go = m_sailorCreator.CreateSailor(m_SailorBoxObj, 1, sailorLevel, true);
			m_sailor = go.GetComponent<Sailor>();
			
			int materialsGain = 0;
			int materialsGain2 = 0;
			
			if (m_nextLevel == true)
			{
				materialsGain = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel);
				materialsGain2 = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel + 1);
				m_upgradeNameLabel.text = string.Format(LocalTable.text("UI_SAILOR_INFO1"), materialsGain, materialsGain2);
			}
			else
			{
				materialsGain2 = materialsGain = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel);
				m_upgradeNameLabel.text = string.Format(LocalTable.text("UI_SAILOR_INFO2"), materialsGain);
			}
		}
		else
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}", LocalTable.text(SailorTable.nickName(sailorIdx)));
			m_nameLabel.text = sb.ToString();
			m_upgradeNameLabel.text = LocalTable.text("UI_SAILOR_RETAIN");
		}
		
		
		if (m_nextLevel)
		{
			int level = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
			int x = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, level);
			// The gold captain's value x is a percent discount: a price of 1000 with x = 20 gives
			// 1000 / 100f * 20 = 200, so 800 is asked; the cast to long truncates any fraction.
			m_needGold = SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) - (long)((SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) / 100f) * x);
			
			m_buyGoldLabel.text = string.Format("{0:##,#}", m_needGold);
			
			
			m_buyDiamondLabel.text = string.Format("{0:##,#}", SailorUpgradeTable.upgradDiamond(sailorIdx, sailorLevel + 1));
		}
		else
		{
			NGUITools.SetActive(m_buyGoldBtnObj, false);
			NGUITools.SetActive(m_buyDiamondBtnObj, false);
		}
		
		// Captured before any bounce moves the icon, so each restart begins from rest.
		m_originPos = m_confirmIcon.transform.localPosition;
		
		CellIconUpdate();
	}

	public void UpdateCell(int sailorLevel)
	{
		// The hire row (level 0) has no sailor yet and keeps its name; only its price follows the
		// gold captain's discount.
		if (sailorLevel == 0)
		{
			int x = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.GOLD));
			m_needGold = SailorUpgradeTable.upgradGold(sailorIdx, 1) - (long)((SailorUpgradeTable.upgradGold(sailorIdx, 1) / 100f) * x);
			m_buyGoldLabel.text = string.Format("{0:##,#}", m_needGold);
			CellIconUpdate();
			return;
		}

		// A hire row starts at level 0, so hiring (0 to 1) also spawns the level-up effect; a
		// refresh at an unchanged level does not.
		if (m_sailorLevel != sailorLevel)
		{
			m_sailorLevel = sailorLevel;
			NGUITools.AddChild(m_SailorBoxObj, m_levelUpPrefab);
		}
		
		m_nextLevel = false;
		if (SailorUpgradeTable.key(sailorIdx, sailorLevel + 1) != null)
		{
			m_nextLevel = true;
		}

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("LV.{0} {1}", sailorLevel, LocalTable.text(SailorTable.nickName(sailorIdx)));
		m_nameLabel.text = sb.ToString();
		
		// Level 1 means the sailor was just hired and has no model yet; higher levels reuse the
		// model made earlier, so m_sailor must already be set.
		if (sailorLevel == 1)
		{
			NGUITools.SetActive(m_BuySailorObj, false);
			GameObject go = m_sailorCreator.CreateSailor(m_SailorBoxObj, 1, sailorLevel, true);
			m_sailor = go.GetComponent<Sailor>();
		}
		else
		{
			m_sailor.SetSailorLevel(m_sailorIdx, sailorLevel);
		}
		
		int materialsGain = 0;
		int materialsGain2 = 0;
		
		if (m_nextLevel == true)
		{
			materialsGain = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel);
			materialsGain2 = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel + 1);
			m_upgradeNameLabel.text = string.Format(LocalTable.text("UI_SAILOR_INFO1"), materialsGain, materialsGain2);
		}
		else
		{
			materialsGain2 = materialsGain = SailorUpgradeTable.materialsGain(sailorIdx, sailorLevel);
			m_upgradeNameLabel.text = string.Format(LocalTable.text("UI_SAILOR_INFO2"), materialsGain);
		}
		
		if (m_nextLevel)
		{
			int level = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
			int x = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, level);
			m_needGold = SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) - (long)((SailorUpgradeTable.upgradGold(sailorIdx, sailorLevel + 1) / 100f) * x);
			
			m_buyGoldLabel.text = string.Format("{0:##,#}", m_needGold);
			
			m_buyDiamondLabel.text = string.Format("{0:##,#}", SailorUpgradeTable.upgradDiamond(sailorIdx, sailorLevel + 1));
		}
		else
		{
			NGUITools.SetActive(m_buyGoldBtnObj, false);
			NGUITools.SetActive(m_buyDiamondBtnObj, false);
		}
		
		CellIconUpdate();
	}
	
	public void DeleteCell()
	{
		// Destroy only takes effect at the end of the frame; unparenting first takes the cell out
		// of the grid's children at once, so a rebuild in the same frame skips it.
		gameObject.transform.parent = null;
		Destroy(gameObject);
	}
	
	public bool CellIconUpdate()
	{
		// Returns true only when an upgrade exists and gold covers m_needGold, which lets callers
		// learn whether any row is affordable.
		if (m_nextLevel == true && m_gameManager.userSaveData.gold >= m_needGold)
		{
			if (m_confirmIcon.activeSelf == false)
			{
				NGUITools.SetActive(m_confirmIcon, true);
				m_confirmIcon.transform.localPosition = m_originPos;
				// DOComplete returns how many tweens it finished; zero means none was running, so
				// an endless jump of height 10 lasting 0.5 seconds is started.
				if (m_confirmIcon.transform.DOComplete() == 0)
					m_confirmIcon.transform.DOLocalJump(m_confirmIcon.transform.localPosition, 10, 1, 0.5f).SetLoops(-1);
			}
			

			return true;
		}
		else
		{
			if (m_confirmIcon.activeSelf == true)
			{
				// The looping tween is killed before hiding, so it stops together with the icon.
				m_confirmIcon.transform.DOKill();
				NGUITools.SetActive(m_confirmIcon, false);
			}


			return false;
		}
	}
}
