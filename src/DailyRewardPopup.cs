using UnityEngine;
using DG.Tweening;

/// <summary>
/// Daily reward, claimed once a day: the day's reward from DailyRewardTable (the days run round
/// after the last), then 24 hours (dailyRewardTime) until the next. GameManager opens it and bounces
/// the daily icon when a reward is waiting; a claim stops the icon.
/// </summary>
public class DailyRewardPopup : MonoBehaviour
{
	const long	DAY = 24 * 60 * 60 * 1000;

	[SerializeField] UILabel	m_titleLabel;
	[SerializeField] UILabel	m_dayLabel;
	[SerializeField] UILabel	m_rewardLabel;
	[SerializeField] UILabel	m_timeLabel;
	[SerializeField] UIButton	m_claimBtn;
	[SerializeField] UILabel	m_claimLabel;
	[SerializeField] GameObject	m_dailyIcon;

	float	m_deltaTime;

	public void Open()
	{
		m_titleLabel.text = LocalTable.text("UI_DAILY_TITLE");
		m_claimLabel.text = LocalTable.text("BT_GAIN");
		m_deltaTime = 0f;
		UpdatePopup();
	}

	void Update()
	{
		// The wait until the next reward counts down once a second.
		m_deltaTime += Time.deltaTime;
		if (m_deltaTime >= 1f)
		{
			m_deltaTime = 0f;
			UpdatePopup();
		}
	}

	/// <summary>
	/// The day (1..) of the next reward: the rewards claimed so far, counted round the table.
	/// </summary>
	int RewardDay()
	{
		int days = 0;
		while (DailyRewardTable.key(days + 1) != null)
			days++;

		return Singleton<GameManager>.instance.userSaveData.dailyRewardCount % days + 1;
	}

	/// <summary>
	/// Milliseconds until the next reward; 0 when it can be claimed. With no valid online time the
	/// day cannot be told, so the reward waits.
	/// </summary>
	long LeftTime()
	{
		if (!Singleton<TimeManager>.instance.GetTimeState())
			return DAY;

		long gap = Singleton<TimeManager>.instance.GetOnlineTime() - Singleton<GameManager>.instance.userSaveData.dailyRewardTime;
		return gap >= DAY ? 0 : DAY - gap;
	}

	void UpdatePopup()
	{
		int day = RewardDay();
		m_dayLabel.text = string.Format(LocalTable.text("UI_DAILY_DAY"), day);
		m_rewardLabel.text = string.Format(LocalTable.text(string.Format("UI_DAILY_REWARD{0}", DailyRewardTable.rewardType(day))),
			string.Format("{0:##,#}", DailyRewardTable.amount(day)));

		long left = LeftTime();
		m_claimBtn.isEnabled = (left == 0);
		if (left == 0)
		{
			m_timeLabel.text = string.Empty;
		}
		else
		{
			int sec = (int)(left / 1000);
			m_timeLabel.text = string.Format(LocalTable.text("UI_DAILY_NEXT"),
				string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60));
		}
	}

	public void ClaimBtn()
	{
		if (LeftTime() > 0)
			return;

		SoundManager.PlayButtonClickSound();

		GameManager gameManager = Singleton<GameManager>.instance;
		int day = RewardDay();
		int amount = DailyRewardTable.amount(day);
		switch (DailyRewardTable.rewardType(day))
		{
			case 1:
				gameManager.ChangeUserGold(amount);
				break;
			case 2:
				gameManager.ChangeUserDiamond(amount);
				break;
			case 3:
				gameManager.ChangeUserBlackPearl(amount);
				break;
		}

		gameManager.userSaveData.dailyRewardTime = Singleton<TimeManager>.instance.GetOnlineTime();
		gameManager.userSaveData.dailyRewardCount++;
		gameManager.userSaveData.SaveData();

		// GameManager starts the jump again once the next day has come.
		m_dailyIcon.transform.DOKill();
		if (m_dailyIcon.activeSelf)
			NGUITools.SetActive(m_dailyIcon, false);

		UpdatePopup();
	}

	public void Close()
	{
		SoundManager.PlayButtonClickSound();
		NGUITools.SetActive(gameObject, false);
	}
}
