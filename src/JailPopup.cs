/*
 * Serves the cell taps that JailPage passes on. OpenSellPopup or OpenBuyPopup fills a label, shows
 * its own child popup and activates this object. The matching button then changes userSaveData,
 * saves, refreshes the page through JailPage.UpdateCells and closes both objects again. The sell
 * flow carries its chosen cell from the open call to the button in m_prisonIdx.
 */
using UnityEngine;

/// <summary>
/// Jail popups: sell a jailed monster for gold, buy one more cell for diamonds.
/// </summary>
public class JailPopup : MonoBehaviour
{
	[SerializeField] private JailPage m_jailPage;
	[SerializeField] private GameObject m_sellPopup;
	[SerializeField] private UILabel m_sellLabel;
	[SerializeField] private UILabel m_sellBtnLabel;
	[SerializeField] private GameObject m_buyPopup;
	[SerializeField] private UILabel m_buyLabel;
	[SerializeField] private UILabel m_buyBtnLabel;

	/// <summary>
	/// Cell picked by OpenSellPopup and read back by SellBtn, so SellBtn acts on the cell last
	/// opened.
	/// </summary>
	private int m_prisonIdx;

	void Start()
	{
		m_sellBtnLabel.text = LocalTable.text("BT_CHECK");
		m_buyBtnLabel.text = LocalTable.text("BT_CHECK");
	}

	public void OpenSellPopup(int prisonIdx)
	{
		UserSaveData saveData = Singleton<GameManager>.instance.userSaveData;
		int monsterIdx = saveData.GetPrisonData(prisonIdx);
		m_prisonIdx = prisonIdx;
		m_sellLabel.text = string.Format(LocalTable.text("UI_JAIL_SELL"), LocalTable.text(MonsterTable.name(monsterIdx)), MonsterTable.sellGold(monsterIdx));

		NGUITools.SetActive(m_sellPopup, true);
		NGUITools.SetActive(gameObject, true);
	}

	public void OpenBuyPopup()
	{
		int cellIdx = Singleton<GameManager>.instance.userSaveData.prisonLevel + 1;
		m_buyLabel.text = string.Format(LocalTable.text("UI_JAIL_BUY"), JailTable.buyDiamond(cellIdx));

		NGUITools.SetActive(m_buyPopup, true);
		NGUITools.SetActive(gameObject, true);
	}

	/// <summary>
	/// Sells the monster: its cell empties and its timer goes.
	/// </summary>
	public void SellBtn()
	{
		GameManager gameManager = Singleton<GameManager>.instance;
		int monsterIdx = gameManager.userSaveData.GetPrisonData(m_prisonIdx);
		// The cell is read again at click time; if it holds no monster, no gold is paid and the
		// popup only refreshes and closes.
		if (monsterIdx != 0)
		{
			gameManager.userSaveData.SetPrisonData(m_prisonIdx, -1);
			// JailPage treats 999 as no countdown running and restarts from the monster's full
			// productionTime.
			gameManager.userSaveData.SetPrisonMonsterData(m_prisonIdx, 999);
			gameManager.ChangeUserGold(MonsterTable.sellGold(monsterIdx));
			gameManager.userSaveData.SaveData();
			Singleton<SoundManager>.instance.PlaySFX("SELL");
		}

		m_jailPage.UpdateCells();
		CloseSellPopupBtn();
	}

	public void BuyBtn()
	{
		GameManager gameManager = Singleton<GameManager>.instance;
		int cellIdx = gameManager.userSaveData.prisonLevel + 1;
		// key is null past the last cell, so there is nothing to buy beyond it.
		if (JailTable.key(cellIdx) != null)
		{
			int price = JailTable.buyDiamond(cellIdx);
			// With a price of 50 and 49 diamonds, nothing changes and only the tip is shown.
			if (gameManager.userSaveData.diamond >= price)
			{
				gameManager.ChangeUserDiamond(price * -1);
				// The bought cell becomes owned, and UpdateCells then offers the one after it.
				gameManager.userSaveData.prisonLevel = cellIdx;
				gameManager.userSaveData.SaveData();
				Singleton<SoundManager>.instance.PlaySFX("UPGRADE");
			}
			else
			{
				Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
				Singleton<GameTip>.instance.TipSetup(47);
			}
		}

		m_jailPage.UpdateCells();
		CloseBuyPopupBtn();
	}

	public void CloseSellPopupBtn()
	{
		NGUITools.SetActive(m_sellPopup, false);
		NGUITools.SetActive(gameObject, false);
	}

	public void CloseBuyPopupBtn()
	{
		NGUITools.SetActive(m_buyPopup, false);
		NGUITools.SetActive(gameObject, false);
	}
}
