using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shop page 4: potions 1..4 bought with diamonds and used from here, and an ad for a free potion
/// every 3 hours (adsPotionTime), the wait after which GameManager bounces the potion icon.
/// </summary>
public class StoreB4Root : MonoBehaviour
{
	const int	POTION_MAX = 4;
	const long	AD_WAIT = 3 * 60 * 60 * 1000;

	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_potionCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;
	[SerializeField] UIButton	m_adBtn;
	[SerializeField] UILabel	m_adLabel;
	[SerializeField] GameObject	m_potionIcon;

	List<StoreB4Cell>	m_cellList = new List<StoreB4Cell>();
	float				m_deltaTime;

	/// <summary>
	/// Minutes of potion time one potion gives: 30, or 180 for potion 4.
	/// </summary>
	public static int PotionMinutes(int potionIdx)
	{
		return potionIdx == 4 ? 180 : 30;
	}

	public void Init()
	{
		if (m_cellList.Count == 0)
		{
			for (int potionIdx = 1; potionIdx <= POTION_MAX; potionIdx++)
			{
				GameObject cellObj = NGUITools.AddChild(m_scrollViewGrid, m_potionCellPrefab);
				StoreB4Cell cell = cellObj.GetComponent<StoreB4Cell>();
				cell.Create(m_storeRoot, this, potionIdx);
				m_cellList.Add(cell);
			}
			m_scrollViewGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		foreach (StoreB4Cell cell in m_cellList)
		{
			cell.UpdateCell();
		}

		UpdateAdBtn();
	}

	void Update()
	{
		m_deltaTime += Time.deltaTime;
		if (m_deltaTime >= 1f)
		{
			m_deltaTime = 0f;
			UpdateAdBtn();
		}
	}

	/// <summary>
	/// One potion less and its minutes added to the potion's time, which GamePotion counts down
	/// and shows. A time already run out (below zero) starts again from zero.
	/// </summary>
	public void PotionUseBtn(int potionIdx)
	{
		UserSaveData userSaveData = Singleton<GameManager>.instance.userSaveData;
		int count = userSaveData.GetPotionData(potionIdx);
		if (count <= 0)
			return;

		SoundManager.PlayButtonClickSound();
		userSaveData.SetPotionData(potionIdx, count - 1);
		int time = Mathf.Max(userSaveData.GetPotionTimeData(potionIdx), 0);
		userSaveData.SetPotionTimeData(potionIdx, time + PotionMinutes(potionIdx) * 60);
		userSaveData.SaveData();
		Init();
	}

	long AdLeftTime()
	{
		if (!Singleton<TimeManager>.instance.GetTimeState())
			return AD_WAIT;

		long gap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.adsPotionTime;
		return gap >= AD_WAIT ? 0 : AD_WAIT - gap;
	}

	void UpdateAdBtn()
	{
		long left = AdLeftTime();
		m_adBtn.isEnabled = (left == 0);
		if (left == 0)
		{
			m_adLabel.text = LocalTable.text("BT_SHOP_AD_POTION");
		}
		else
		{
			int sec = (int)(left / 1000);
			m_adLabel.text = string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
		}
	}

	public void AdBtn()
	{
		if (AdLeftTime() > 0)
			return;

		SoundManager.PlayButtonClickSound();
		CommonAdManager.instance.Show();
	}

	/// <summary>
	/// The watched ad gives one potion of a random kind, starts the 3 hours before the next and
	/// stops the potion icon that GameManager set bouncing when the wait was over.
	/// </summary>
	public void AdsFinish()
	{
		UserSaveData userSaveData = Singleton<GameManager>.instance.userSaveData;
		int potionIdx = Random.Range(1, POTION_MAX + 1);
		userSaveData.SetPotionData(potionIdx, userSaveData.GetPotionData(potionIdx) + 1);
		userSaveData.adsPotionTime = Singleton<TimeManager>.instance.GetOnlineTime();
		userSaveData.SaveData();

		m_potionIcon.transform.DOKill();
		if (m_potionIcon.activeSelf)
			NGUITools.SetActive(m_potionIcon, false);

		Init();
	}
}
