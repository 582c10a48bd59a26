/*
 * Shows one fish's market row: its name and owned count, a price that is re-rolled on each call to
 * RandomPrice, the value of the whole stock, and a sell button. Create must run first. It caches
 * the GameManager, picks gold or gem pricing and rolls the first price. RandomPrice keeps the
 * current price in m_fishCurrentPrice. UpdateFishData multiplies that price by the owned count.
 * The sell button reads the same field when clicked.
 */
using UnityEngine;
using System.Text;
using DG.Tweening;

public class FishsaleCell : MonoBehaviour {

	GameManager		m_gameManager;

	/// <summary>
	/// Table index of this fish, resolved from the key in Create. The sell button reads it through
	/// the fishIdx property.
	/// </summary>
	int		m_fishIdx;
	public int	fishIdx		{ get { return m_fishIdx; } set { m_fishIdx = value; } }
	string	m_fishkey;

	public UISprite	m_fishSprite;
	public UISprite	m_goldSprite;
	[SerializeField]
	GameObject		m_GoldEffectPrefab;
	public UILabel	m_nameLabel;
	public GameObject m_priceUp;
	public UILabel	m_priceUpLabel;
	public GameObject m_priceDown;
	public UILabel	m_priceDownLabel;
	public UILabel	m_goldLabel;

	/// <summary>
	/// Starts true and is cleared in Create only when the table gold price is 0 and the type is not
	/// 2. In that case the base price comes from FishTable.diamond instead of FishTable.gold.
	/// </summary>
	bool			m_priceInGold = true;
	
	long			m_fishBasePrice;
	long			m_fishPriceRange;

	long			m_fishCurrentPrice;
	public long		fishCurrentPrice	{ get { return m_fishCurrentPrice; } }

	public UIButton	m_SellBtn;

	int				m_fishType = 1;
	public int		fishType	{ get { return m_fishType; } }
	/// <summary>
	/// Starts at -1 so the first RandomPrice call always computes the base price. Later calls
	/// recompute it only when the captain level for ability 6 changes.
	/// </summary>
	int				m_abilityLevel = -1;

	public GameObject	m_QuestIcon;

	public void	Create( string fishkey) {

		m_gameManager = Singleton<GameManager>.instance;

		// NGUI reads a named field or property from obj when the delegate fires. So the click
		// passes the index and price current at click time, not at Create time.
		EventDelegate.Parameter idxParam = new EventDelegate.Parameter();
		idxParam.obj = this.gameObject.GetComponent<FishsaleCell>();
		idxParam.field = "fishIdx";
		idxParam.expectedType = typeof(int);

		EventDelegate.Parameter priceParam = new EventDelegate.Parameter();
		priceParam.obj = this.gameObject.GetComponent<FishsaleCell>();
		priceParam.field = "fishCurrentPrice";
		priceParam.expectedType = typeof(long);

		EventDelegate clickDelegate = new EventDelegate(m_gameManager, "FishSellBtn");
		clickDelegate.parameters[0] = idxParam;
		clickDelegate.parameters[1] = priceParam;

		EventDelegate.Add(m_SellBtn.onClick, clickDelegate);

		m_fishkey = fishkey;
		m_fishIdx = FishTable.idx(fishkey);

		m_fishSprite.spriteName = FishTable.spriteFilename(fishkey);

		m_fishType = FishTable.type( m_fishkey );

		// Type 2 fish always use gold pricing, even when their gold table entry is 0.
		if (FishTable.gold(m_fishkey) == 0 && m_fishType != 2) {
			m_priceInGold = false;
			m_goldSprite.spriteName = "ui_icon_jem";
		} else {
			m_goldSprite.spriteName = "ui_icon_gold";
		}

		string s = LocalTable.text("UI_FISH_AMOUNT");
		m_nameLabel.text = string.Format( s, LocalTable.text(FishTable.fishname(m_fishkey)), 0);
		NGUITools.SetActive(m_priceUp, false);
		NGUITools.SetActive(m_priceDown, false);

		// RandomPrice uses m_gameManager, m_fishkey and m_priceInGold, so it must run after the
		// assignments above.
		RandomPrice();

		UpdateFishData();

	}

	public void	RandomPrice() {

		int	level = m_gameManager.userSaveData.GetCaptainLevel(6);

		if (m_abilityLevel != level) {
			if (m_priceInGold == true) {
				m_fishBasePrice = FishTable.gold( m_fishkey );
			} else {
				m_fishBasePrice = FishTable.diamond( m_fishkey );
			}

			// Raises the base by the upgrade value taken as a percent. Example: base 1000 and up
			// 10 give upgap 100, a base of 1100 and a range of (long)(1100*0.3) = 330.
			int	up = CaptainUpgradeTable.valueX(6, level);
			int	upgap = (int)(m_fishBasePrice / 100f * up);

			m_fishBasePrice = m_fishBasePrice + upgap;

			m_fishPriceRange = (long)(m_fishBasePrice * 0.3);

			m_abilityLevel = level;
		}

		// Random.Range with ints excludes the upper bound, so the +1 makes the offset span
		// -330..330 inclusive for a range of 330.
		int	rand = Random.Range((int)(m_fishPriceRange * -1), (int)(m_fishPriceRange+1));
		m_fishCurrentPrice = m_fishBasePrice + rand;

		StringBuilder	sb = new StringBuilder();

		// Type 2 fish hide the rolled price behind "???" in the up label. The other branches pick
		// the up or down label by the sign of the offset.
		if (m_fishType == 2) {
			if (m_priceUp.activeSelf == false)  {
				NGUITools.SetActive(m_priceUp, true);
			}
			if (m_priceDown.activeSelf == true) {
				NGUITools.SetActive(m_priceDown, false);
			}
			m_priceUpLabel.text = "???";
		} else if (rand == 0) {
			if (m_priceUp.activeSelf == false) {
				NGUITools.SetActive(m_priceUp, true);
			}
			if (m_priceDown.activeSelf == true) {
				NGUITools.SetActive(m_priceDown, false);
			}
			sb.AppendFormat( "{0:##,#}", m_fishCurrentPrice);
			m_priceUpLabel.text = sb.ToString();
		} else if (rand > 0) {
			if (m_priceUp.activeSelf == false) {
				NGUITools.SetActive(m_priceUp, true);
			}
			if (m_priceDown.activeSelf == true) {
				NGUITools.SetActive(m_priceDown, false);
			}
			sb.AppendFormat( "{0:##,#}{1}{2:##,#}", m_fishCurrentPrice, "(+", rand);
			sb.Append(")");
			m_priceUpLabel.text = sb.ToString();
		} else {
			if (m_priceUp.activeSelf == true) {
				NGUITools.SetActive(m_priceUp, false);
			}
			if (m_priceDown.activeSelf == false) {
				NGUITools.SetActive(m_priceDown, true);
			}
			// A negative offset formats with its own minus sign. Example: price 770 with offset
			// -330 shows "770(-330)".
			sb.AppendFormat( "{0:##,#}({1:##,#}", m_fishCurrentPrice, rand);
			sb.Append(")");
			m_priceDownLabel.text = sb.ToString();
		}
	}

	public void	UpdateFishData() {

		int	fishnum = m_gameManager.GetFishNumber(m_fishIdx);
		// Total value of the owned stock at the current price. Example: price 1100 and 5 fish give
		// 5500.
		ulong	price = (ulong)m_fishCurrentPrice * (ulong)fishnum;

		string	s = LocalTable.text("UI_FISH_AMOUNT");
		m_nameLabel.text = string.Format( s, LocalTable.text(FishTable.fishname(m_fishkey)), fishnum);

		// The "##,#" format prints nothing for zero, so a zero total is written as "0" explicitly.
		if (price > 0) {
			m_goldLabel.text = string.Format( "{0:##,#}", price);
		} else {
			m_goldLabel.text = "0";
		}

	}

	public void	AddFishEffect() {
		// DOComplete snaps any running tweens on the sprite to their end and returns how many it
		// completed. A punch that is still playing is finished, and no new punch starts on that
		// call.
		if (m_fishSprite.gameObject.transform.DOComplete() == 0) {
			m_fishSprite.gameObject.transform.DOPunchScale( new Vector3(0.2f, 0.2f), 0.3f, 10, 1.0f);
		}
	}

	public void	SellFishEffect() {
		// Only fish with an index below 24 spawn the gold effect under the fish sprite.
		if (m_fishIdx < 24) {
			NGUITools.AddChild(m_fishSprite.gameObject, m_GoldEffectPrefab);
		}
	}

	public void	QuestIcon(bool on) {
		
		// Changes the icon's active state only when it differs from the requested one.
		if (on) {
			if (m_QuestIcon.activeSelf == false) {
				NGUITools.SetActive(m_QuestIcon, true);
			}
		} else {
			if (m_QuestIcon.activeSelf == true) {
				NGUITools.SetActive(m_QuestIcon, false);
			}
		}
	}
}
