/*
 * Drives one row of the ship list for one ship level. Create builds the ship model and fixed
 * texts, then wires its gold, diamond and standby buttons to GameManager with this cell's
 * shipLevel. UpdateCellMat prices the ship with captain discounts and shows a bouncing confirm
 * icon when gold and materials both suffice. UpdateCell switches the buttons between locked,
 * buyable, standby and in-use states, and m_use remembers the last state so a move out of the
 * buyable state can be detected.
 */
using UnityEngine;
using System.Text;
using DG.Tweening;

public class ShipCell : MonoBehaviour
{
	private GameManager m_gameManager;
	private ShipCreator m_shipCreator;
	
	[SerializeField] GameObject m_ShipBoxObj;
	private int m_shipLevel;
	public int shipLevel { get { return m_shipLevel; } set { m_shipLevel = value; } }
	/// <summary>
	/// The last state passed to UpdateCell; it is read there before being overwritten, to detect a
	/// move out of HAVE.
	/// </summary>
	private int m_use = 0;
	[SerializeField] UILabel m_nameLabel;
	[SerializeField] GameObject m_confirmIcon;
	Vector3 m_originPos;
	[SerializeField] GameObject m_levelUpPrefab;
	
	[SerializeField] UILabel m_shipSpeedLabel;
	[SerializeField] UILabel m_fishingSpeedLabel;
	[SerializeField] GameObject m_buyGoldBtnObj;
	[SerializeField] UIButton m_buyGoldBtn;
	[SerializeField] UILabel m_buyGoldLabel;
	[SerializeField] UISprite m_matSprite;
	[SerializeField] UILabel m_buyMatLabel;
	[SerializeField] GameObject m_buyDiamondBtnObj;
	[SerializeField] UIButton m_buyDiamondBtn;
	[SerializeField] UILabel m_buyDiamondLabel;
	[SerializeField] GameObject m_stanbyBtnObj;
	[SerializeField] UIButton m_stanbyBtnBtn;
	[SerializeField] UILabel m_stanbyBtnLabel;
	[SerializeField] GameObject m_useBtnObj;
	[SerializeField] UIButton m_useBtnBtn;
	[SerializeField] UILabel m_useBtnLabel;
	[SerializeField] GameObject m_lockBtnObj;
	
	public void Create(int level, int use)
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_shipCreator = Singleton<ShipCreator>.instance;
		
		m_shipLevel = level;
		
		// NGUI reads the shipLevel member named here when a button fires and passes the row's
		// level to the GameManager handler; all three buttons share this parameter.
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = gameObject.GetComponent<ShipCell>();
		param.field = "shipLevel";
		param.expectedType = typeof(int);
		
		EventDelegate myDelegateEvent = new EventDelegate(m_gameManager, "ShipBuyGoldBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyGoldBtn.onClick, myDelegateEvent);
		
		myDelegateEvent = new EventDelegate(m_gameManager, "ShipBuyDiamondBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_buyDiamondBtn.onClick, myDelegateEvent);
		
		myDelegateEvent = new EventDelegate(m_gameManager, "ShipStanbyBtn");
		myDelegateEvent.parameters[0] = param;
		EventDelegate.Add(m_stanbyBtnBtn.onClick, myDelegateEvent);
		
		int idx = ShipTable.prefabsIdx(level);
		GameObject go = m_shipCreator.CreateShip(m_ShipBoxObj, idx);
		go.transform.localPosition = new Vector3(0, -33, 0);
		go.transform.localScale = new Vector3(0.21f, 0.21f, 0.21f);
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("LV.{0} {1}", level, LocalTable.text(ShipTable.shipName(level)));
		m_nameLabel.text = sb.ToString();
		
		m_shipSpeedLabel.text = string.Format(LocalTable.text("UI_SHIP_INFO1"), ShipTable.shipSpeed(level));
		
		m_fishingSpeedLabel.text = string.Format(LocalTable.text("UI_SHIP_INFO2"), ShipTable.fishingSpeed(level));
		
		
		m_stanbyBtnLabel.text = LocalTable.text("BT_SHIP_USING");
		
		m_useBtnLabel.text = LocalTable.text("BT_SHIP_INUSE");
		
		int matIdx = ShipTable.requireMaterialsIdx(level);
		m_matSprite.spriteName = MaterialsTable.spriteName(matIdx);
		
		m_buyDiamondLabel.text = ShipTable.buyDiamond(level).ToString();
		
		// Captured before any bounce moves the icon; each restart resets the icon to this
		// position, so the jumps do not drift.
		m_originPos = m_confirmIcon.transform.localPosition;
		
		// UpdateCellMat runs first so that UpdateCell can then hide the confirm icon for locked,
		// standby or in-use ships.
		UpdateCellMat();
		
		UpdateCell(use);
	}
	
	public void UpdateCell(int use)
	{
		switch (use)
		{
		// Locked: only the lock object remains visible.
		case (int)ShipUseIndex.NO:
			if (m_confirmIcon.activeSelf == true)
			{
				NGUITools.SetActive(m_confirmIcon, false);
			}
			if (m_buyGoldBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyGoldBtnObj, false);
			}
			if (m_buyDiamondBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyDiamondBtnObj, false);
			}
			if (m_stanbyBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_stanbyBtnObj, false);
			}
			if (m_useBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_useBtnObj, false);
			}
			if (m_lockBtnObj.activeSelf == false)
			{
				NGUITools.SetActive(m_lockBtnObj, true);
			}
			break;
		// Buyable: both purchase buttons show while standby, use and lock are hidden; the confirm
		// icon is left as UpdateCellMat set it.
		case (int)ShipUseIndex.HAVE:
			if (m_buyGoldBtnObj.activeSelf == false)
			{
				NGUITools.SetActive(m_buyGoldBtnObj, true);
			}
			if (m_buyDiamondBtnObj.activeSelf == false)
			{
				NGUITools.SetActive(m_buyDiamondBtnObj, true);
			}
			if (m_stanbyBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_stanbyBtnObj, false);
			}
			if (m_useBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_useBtnObj, false);
			}
			if (m_lockBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_lockBtnObj, false);
			}
			break;
		case (int)ShipUseIndex.STANBY:
			// A move straight from HAVE spawns a level-up effect scaled to 1.2; reaching STANBY
			// from any other state plays nothing.
			if (m_use == (int)ShipUseIndex.HAVE)
			{
				GameObject levelUpEffect = NGUITools.AddChild (m_ShipBoxObj, m_levelUpPrefab);
				levelUpEffect.transform.localScale = new Vector3(1.2f, 1.2f);
			}
			if (m_confirmIcon.activeSelf == true)
			{
				NGUITools.SetActive(m_confirmIcon, false);
			}
			if (m_buyGoldBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyGoldBtnObj, false);
			}
			if (m_buyDiamondBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyDiamondBtnObj, false);
			}
			if (m_stanbyBtnObj.activeSelf == false)
			{
				NGUITools.SetActive(m_stanbyBtnObj, true);
			}
			if (m_useBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_useBtnObj, false);
			}
			if (m_lockBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_lockBtnObj, false);
			}
			break;
		case (int)ShipUseIndex.USE:
			// The same HAVE check as for STANBY, for a move from HAVE straight to USE.
			if (m_use == (int)ShipUseIndex.HAVE)
			{
				GameObject levelUpEffect = NGUITools.AddChild (m_ShipBoxObj, m_levelUpPrefab);
				levelUpEffect.transform.localScale = new Vector3(1.2f, 1.2f);
			}
			if (m_confirmIcon.activeSelf == true)
			{
				NGUITools.SetActive(m_confirmIcon, false);
			}
			if (m_buyGoldBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyGoldBtnObj, false);
			}
			if (m_buyDiamondBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_buyDiamondBtnObj, false);
			}
			if (m_stanbyBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_stanbyBtnObj, false);
			}
			if (m_useBtnObj.activeSelf == false)
			{
				NGUITools.SetActive(m_useBtnObj, true);
			}
			if (m_lockBtnObj.activeSelf == true)
			{
				NGUITools.SetActive(m_lockBtnObj, false);
			}
			break;
		}
		
		// Stored after the switch, so the checks above compared against the previous state; an
		// unknown value changes no buttons but is still recorded.
		m_use = use;
	}
	
	public void UpdateCellMat()
	{
		int idx = ShipTable.requireMaterialsIdx(m_shipLevel);
		
		int level = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.GOLD);
		int x = CaptainUpgradeTable.valueX(CaptainIndex.GOLD, level);
		// Gold price minus the gold captain's percent: buyGold 5000 with x = 10 gives 5000 - 500 =
		// 4500.
		long goldPrice = ShipTable.buyGold(m_shipLevel) - (long)((ShipTable.buyGold(m_shipLevel) / 100f) * x);
		m_buyGoldLabel.text = string.Format("{0:##,#}", goldPrice);
		
		int level2 = m_gameManager.userSaveData.GetCaptainLevel(CaptainIndex.COLLECT);
		int x2 = CaptainUpgradeTable.valueX(CaptainIndex.COLLECT, level2);
		StringBuilder sb = new StringBuilder(); 
		int have = m_gameManager.GetMaterialsNumber(idx);
		int matCount = ShipTable.requireMaterialsValue(m_shipLevel);
		// The material need minus the collect captain's percent, truncated to int: 30 with x2 = 10
		// gives 30 - 3 = 27, shown as have/need, for example 12/27.
		matCount -= (int)((matCount / 100f) * x2);
		sb.AppendFormat("{0}/{1}", have, matCount);
		m_buyMatLabel.text = sb.ToString();
		
		// Both gold and the discounted material count must suffice before the icon shows.
		if (m_gameManager.userSaveData.gold >= goldPrice && m_gameManager.GetMaterialsNumber(idx) >= matCount)
		{
			if (m_confirmIcon.activeSelf == false)
			{
				NGUITools.SetActive(m_confirmIcon, true);
				// GameManager is told only when the icon's visibility changes, in both directions.
				m_gameManager.CheckConfirmIcon(ConfirmIndex.SHIP);
				m_confirmIcon.transform.localPosition = m_originPos;
				if (m_confirmIcon.transform.DOComplete() == 0)
					m_confirmIcon.transform.DOLocalJump(m_confirmIcon.transform.localPosition, 10, 1, 0.5f).SetLoops(-1);
			}
			else if(!DOTween.IsTweening(m_confirmIcon.transform))
			{
				// The icon was already visible but its bounce had stopped, so it is reset and
				// restarted.
				m_confirmIcon.transform.localPosition = m_originPos;
				m_confirmIcon.transform.DOLocalJump(m_confirmIcon.transform.localPosition, 10, 1, 0.5f).SetLoops(-1);
			}
		}
		else
		{
			if (m_confirmIcon.activeSelf == true)
			{
				m_confirmIcon.transform.DOKill();
				NGUITools.SetActive(m_confirmIcon, false);
				m_gameManager.CheckConfirmIcon(ConfirmIndex.SHIP);
			}
		}
	}
}
