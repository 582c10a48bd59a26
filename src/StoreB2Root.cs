using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page 2: heroes 1..5 for diamonds, and an ad that seats a trial hero. The ad can be watched
/// once an hour (adsHeroTime), the hour after which GameManager offers a trial hero by itself.
/// </summary>
public class StoreB2Root : MonoBehaviour
{
	const int	HERO_MAX = 5;
	const long	AD_WAIT = 1 * 60 * 60 * 1000;

	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_heroCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;
	[SerializeField] UIButton	m_adBtn;
	[SerializeField] UILabel	m_adLabel;

	List<StoreB2Cell>	m_cellList = new List<StoreB2Cell>();
	float				m_deltaTime;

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

	void Update()
	{
		// The wait shown on the ad button counts down once a second.
		m_deltaTime += Time.deltaTime;
		if (m_deltaTime >= 1f)
		{
			m_deltaTime = 0f;
			UpdateAdBtn();
		}
	}

	/// <summary>
	/// Milliseconds until the ad can be watched again; 0 when it can. With no valid online time the
	/// wait cannot be known, so the ad waits.
	/// </summary>
	long AdLeftTime()
	{
		if (!Singleton<TimeManager>.instance.GetTimeState())
			return AD_WAIT;

		long gap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.adsHeroTime;
		return gap >= AD_WAIT ? 0 : AD_WAIT - gap;
	}

	void UpdateAdBtn()
	{
		// With every hero owned there is no one left to try.
		bool heroLeft = Singleton<GameManager>.instance.userSaveData.GetHeroCount() < HERO_MAX;
		if (m_adBtn.gameObject.activeSelf != heroLeft)
			NGUITools.SetActive(m_adBtn.gameObject, heroLeft);
		if (!heroLeft)
			return;

		long left = AdLeftTime();
		m_adBtn.isEnabled = (left == 0);
		if (left == 0)
		{
			m_adLabel.text = LocalTable.text("BT_SHOP_AD_HERO");
		}
		else
		{
			int sec = (int)(left / 1000);
			m_adLabel.text = string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
		}
	}

	public void AdBtn()
	{
		if (AdLeftTime() > 0 || Singleton<GameManager>.instance.userSaveData.GetHeroCount() >= HERO_MAX)
			return;

		SoundManager.PlayButtonClickSound();
		CommonAdManager.instance.Show();
	}

	/// <summary>
	/// The watched ad seats the first hero not owned as a trial hero (mode 2, as GameManager seats
	/// one) and starts the hour before the next.
	/// </summary>
	public void AdsFinish()
	{
		GameManager gameManager = Singleton<GameManager>.instance;

		for (int heroIdx = 1; heroIdx <= HERO_MAX; heroIdx++)
		{
			if (!gameManager.userSaveData.GetHeroData(heroIdx))
			{
				gameManager.AddHero(heroIdx, 2);
				break;
			}
		}

		gameManager.userSaveData.adsHeroTime = Singleton<TimeManager>.instance.GetOnlineTime();
		gameManager.userSaveData.SaveData();
		Init();
	}
}
