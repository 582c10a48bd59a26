using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page 2: heroes 1..5 for diamonds, and an ad that seats a trial hero now; adsHeroTime then
/// starts the hour after which GameManager offers a trial hero by itself.
/// </summary>
public class StoreB2Root : MonoBehaviour
{
	const int	HERO_MAX = 5;

	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_heroCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;
	[SerializeField] UIButton	m_adBtn;
	[SerializeField] UILabel	m_adLabel;

	List<StoreB2Cell>	m_cellList = new List<StoreB2Cell>();

	public void Init()
	{
		if (m_cellList.Count == 0)
		{
			for (int heroIdx = 1; heroIdx <= HERO_MAX; heroIdx++)
			{
				GameObject cellObj = NGUITools.AddChild(m_scrollViewGrid, m_heroCellPrefab);
				StoreB2Cell cell = cellObj.GetComponent<StoreB2Cell>();
				cell.Create(m_storeRoot, heroIdx);
				m_cellList.Add(cell);
			}
			m_scrollViewGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		foreach (StoreB2Cell cell in m_cellList)
		{
			cell.UpdateCell();
		}

		UpdateAdBtn();
	}

	void UpdateAdBtn()
	{
		// With every hero owned there is no one left to try.
		bool heroLeft = Singleton<GameManager>.instance.userSaveData.GetHeroCount() < HERO_MAX;
		if (m_adBtn.gameObject.activeSelf != heroLeft)
			NGUITools.SetActive(m_adBtn.gameObject, heroLeft);
		m_adLabel.text = LocalTable.text("BT_SHOP_AD_HERO");
	}

	public void AdBtn()
	{
		SoundManager.PlayButtonClickSound();
		CommonAdManager.instance.Show();
	}

	/// <summary>
	/// The watched ad seats a trial hero (mode 2, as GameManager seats one) in the first empty big
	/// seat and starts the hour before GameManager offers the next.
	/// </summary>
	public void AdsFinish()
	{
		GameManager gameManager = Singleton<GameManager>.instance;
		ShipInfo shipInfo = gameManager.userShip.transform.GetChild(0).GetComponent<ShipInfo>();

		for (int heroIdx = 1; heroIdx <= HERO_MAX; heroIdx++)
		{
			if (shipInfo.BigSeat[heroIdx - 1].transform.childCount == 0)
			{
				gameManager.AddHero(heroIdx, 2);
				gameManager.userSaveData.adsHeroTime = Singleton<TimeManager>.instance.GetOnlineTime();
				gameManager.userSaveData.SaveData();
				break;
			}
		}

		Init();
	}
}
