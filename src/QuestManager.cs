/*
 * Runs the fishing quest, the dolphin fever event, a periodic gold fish chance, and the timed sale
 * and saved-fish buttons, all against GameManager's userSaveData. InitQuest must run first: it
 * caches GameManager, matches the quest icons and slider to the saved quest, and sets the start
 * flag that FixedUpdate waits for. FixedUpdate counts down the dolphin timer every step and, once
 * per accumulated second, refreshes quest progress, rolls for a gold fish every 30 seconds, ticks
 * the sale countdown and shows or hides the fish button. QuestBtn draws a candidate quest,
 * QuestAcceptBtn saves it, and the reward is paid either directly or through the ad callbacks,
 * which stay subscribed only while m_ad is set. A saved questFishIdx of 0 means no quest has been
 * accepted.
 */
using System.Text;

using DG.Tweening;

using UnityEngine;

public class QuestManager : Singleton<QuestManager>
{
	/// <summary>
	/// Cached by InitQuest; every other method reads through it, so none of them may run before
	/// InitQuest.
	/// </summary>
	GameManager m_gameManager;

	// 퀘스트
	[SerializeField] GameObject m_requestIcon;
	[SerializeField] GameObject m_rewardIcon;
	[SerializeField] GameObject m_questSliderObj;
	[SerializeField] UISlider m_questSlider;
	[SerializeField] GameObject m_questPopupObj;
	[SerializeField] QuestPopup m_questPopup;

	[SerializeField] FishsalePage m_fishsalePage;

	/// <summary>
	/// Latch so the completion sound and reward bounce fire once when progress reaches the target,
	/// not on every one-second tick.
	/// </summary>
	bool m_questComplete;

	/// <summary>
	/// Candidate quest drawn by QuestBtn; it reaches userSaveData only when QuestAcceptBtn copies
	/// it there.
	/// </summary>
	int m_questFishIdx;
	int m_questFishQty;

	// 획득
	[SerializeField] GameObject m_gainEffectRoot;
	[SerializeField] GameObject m_gainPrefab;

	// 돌고래 이벤트
	[SerializeField] GameObject m_uiTopObj;
	[SerializeField] GameObject m_uiMapObj;
	[SerializeField] GameObject m_uiLeftObj;
	[SerializeField] GameObject m_uiRightObj;

	[SerializeField] UISlider m_dolphinSlider;
	[SerializeField] GameObject m_dolphinEffect;
	[SerializeField] GameObject m_dolphinGainBox;
	[SerializeField] UILabel m_dolphinGainTextLabel;	// 돌고래 이벤트 획득 텍스트 (여부에 따라)
	[SerializeField] UILabel m_dolphinGainLabel;	// 돌고래 이벤트 획득 수
	[SerializeField] UILabel m_dolphinTimeLabel;

	/// <summary>
	/// Dolphins needed to trigger the fever; 0 means a new target must be computed by
	/// resetDolphinEvent.
	/// </summary>
	int m_dolphinQty;
	int m_dolphinCount;
	/// <summary>
	/// Seconds left in a running dolphin event; above 0 means the event is active and
	/// addDolphinCount ignores new dolphins.
	/// </summary>
	float m_dolphinTime;

	/// <summary>
	/// Running total shown in the gain box during one dolphin event; reset to 0 when an event
	/// starts.
	/// </summary>
	int m_dolphinGainCount;

	// 황금 물고기 이벤트
	[SerializeField] UISlider m_goldFishSlider;
	[SerializeField] GameObject m_goldFishPopupObj;
	[SerializeField] GoldFishPopup m_goldFishPopup;

	/// <summary>
	/// Accumulates the one-second batches from m_deltaTime, so the gold fish roll happens about
	/// every 30 seconds.
	/// </summary>
	float m_goldFishTime;

	[SerializeField] GameObject m_msgPopupObj;
	[SerializeField] MsgPopup m_msgPopup;

	// 낚시 버튼 & 모험가 할인 패키지 버튼
	[SerializeField] GameObject m_fishBtnObj;
	[SerializeField] UILabel m_fishBtnLabel;

	[SerializeField] GameObject m_saleBtnObj;
	[SerializeField] UILabel m_saleBtnLabel;

	/// <summary>
	/// Stays false until InitQuest finishes, keeping FixedUpdate idle while m_gameManager is still
	/// unset.
	/// </summary>
	bool m_bStart;

	/// <summary>
	/// Collects frame time until one second has passed, so the quest, gold fish, sale and fish
	/// button work runs once per second rather than every physics step.
	/// </summary>
	float m_deltaTime;
	/// <summary>
	/// Set from outside this class; the fish button appears only while it is above 1, and
	/// AddFishBtn hands it to GameManager and zeroes it.
	/// </summary>
	public float m_fishPercent;

	/// <summary>
	/// True while the ad callbacks below are subscribed; it keeps QuestAdGainBtn from adding the
	/// same handlers twice on repeated presses.
	/// </summary>
	bool m_ad;

	void FixedUpdate()
	{
		if (!m_bStart)
		{
			return;
		}

		// 돌고래 이벤트 동작
		if (m_dolphinTime > 0f)
		{
			// Inside FixedUpdate Unity returns the fixed timestep here, so the label counts down
			// in steps of that size, e.g. 15.0 shown as "15.0".
			m_dolphinTime -= Time.deltaTime;
			m_dolphinTimeLabel.text = string.Format("{0:00.0}", m_dolphinTime);
			if (m_dolphinTime <= 0f)
			{
				// UI사라지고 메인 게임으로 돌아오기
				m_gameManager.ChangeDolphinMode(false);
				// 배경음 돌리기
				Singleton<GameManager>.instance.PlayBGM();

				// Computes the next dolphin target now so counting resumes right away after the
				// event ends.
				resetDolphinEvent();

				NGUITools.SetActive(m_uiTopObj, true);
				NGUITools.SetActive(m_uiMapObj, true);

				// Moves the side panels back from the off-screen x positions (-1000 and 2000) set
				// when the event started.
				m_uiLeftObj.transform.localPosition = new Vector3(-311.0f, m_uiLeftObj.transform.localPosition.y);
				m_uiRightObj.transform.localPosition = new Vector3(320.0f, m_uiRightObj.transform.localPosition.y);
				
				if (m_dolphinGainBox.activeSelf)
				{
					NGUITools.SetActive(m_dolphinGainBox, false);
				}

				if (m_dolphinEffect.activeSelf)
				{
					NGUITools.SetActive(m_dolphinEffect, false);
				}
			}
		}

		// 퀘스트, 황금 물고기
		m_deltaTime += Time.deltaTime;
		if (m_deltaTime >= 1.0f)
		{
			// 퀘스트
			if (m_gameManager.userSaveData.questFishIdx != 0)
			{
				int fishNum = m_gameManager.GetFishNumber(m_gameManager.userSaveData.questFishIdx);

				// Progress is read live from the fish stock, so selling fish can drop a finished
				// quest back to unfinished and the else branch then hides the reward icon.
				if (fishNum >= m_gameManager.userSaveData.questFishQty)
				{
					if (!m_questComplete)
					{
						if (!m_gameManager.m_sfxOff)
						{
							Singleton<SoundManager>.instance.PlaySFX("QUEST_COMPLE");
						}

						if (!m_rewardIcon.activeSelf)
						{
							NGUITools.SetActive(m_rewardIcon, true);
						}
						m_rewardIcon.transform.localPosition = new Vector3(m_rewardIcon.transform.localPosition.x, 24.0f);

						// DOComplete returns how many tweens it completed; the looping jump starts
						// only when it reports 0, so repeated calls do not stack a second loop on
						// the icon.
						if (m_rewardIcon.transform.DOComplete() == 0)
						{
							m_rewardIcon.transform.DOLocalJump(m_rewardIcon.transform.localPosition, 10.0f, 1, 0.5f).SetLoops(-1);
						}

						m_questComplete = true;
					}
				}
				else
				{
					if (m_questComplete)
					{
						if (m_rewardIcon.activeSelf)
						{
							m_rewardIcon.transform.DOKill();
							NGUITools.SetActive(m_rewardIcon, false);
						}

						m_questComplete = false;
					}
				}

				// Fraction of the target held, e.g. 12 of 20 fish gives 0.6; above 1 when the
				// player holds more than needed.
				m_questSlider.value = (float)fishNum / m_gameManager.userSaveData.questFishQty;
			}

			// GoldFish
			m_goldFishTime += m_deltaTime;
			// Compared against ~30 accumulated one-second batches, so the chance is rolled about
			// every 30 seconds, not every frame.
			if (m_goldFishTime >= 30.0f)
			{
				// 황금 물고기
				int captainLevel = m_gameManager.userSaveData.GetCaptainLevel(7);
				int captainValueX = CaptainUpgradeTable.valueX(7, captainLevel);

				// Chance in percent: v / (1000 + v) * 100, where v = 200 + X.
				float goldFishChance = ((200.0f + captainValueX) / (1000.0f + (200.0f + captainValueX))) * 100.0f;
				// The chance rises with the captain upgrade 7 value X but stays below 100: X = 0
				// gives 200/1200 = 16.7%, X = 100 gives 300/1300 = 23.1%.
				float roll = UnityEngine.Random.Range(0.0f, 100.0f);

				if (roll <= goldFishChance)
				{
					// Integer Random.Range excludes its upper bound, so the value passed is 300 to
					// 500 inclusive.
					m_gameManager.GoldFishEventSignal(UnityEngine.Random.Range(300, 501));
				}

				m_goldFishTime = 0.0f;
			}

			// A negative packageSaleTime means the sale button stays hidden; the else branch below
			// turns it off.
			if (m_gameManager.userSaveData.packageSaleTime >= 0)
			{
				// 아직 고용 할 수 있을 때만
				if (m_gameManager.userSaveData.GetHeroCount() < 2 &&
					m_gameManager.userSaveData.GetPetCount() < 2)
				{
					if (!m_saleBtnObj.activeSelf)
					{
						NGUITools.SetActive(m_saleBtnObj, true);
					}

					// The postfix decrement formats the value before it drops, so one second is
					// taken off per one-second batch.
					int leftTime = (int)m_gameManager.userSaveData.packageSaleTime--;
					// 시간 표시
					StringBuilder sb = new StringBuilder();
					// Splits seconds into h:m:s, e.g. 3725 gives 1 hour, 125 left, 2 minutes, 5
					// seconds, shown as "01:02:05".
					int hours = leftTime / 60 / 60;
					leftTime -= hours * 60 * 60;
					int minutes = leftTime / 60;
					leftTime -= minutes * 60;
					int seconds = leftTime;
					sb.AppendFormat("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
					m_saleBtnLabel.text = sb.ToString();
				}
				else
				{
					// Once the player has two heroes or two pets the sale ends for good; -1 sends
					// the next tick into the branch that hides the button.
					m_gameManager.userSaveData.packageSaleTime = -1;
				}
			}
			else
			{
				if (m_saleBtnObj.activeSelf)
				{
					NGUITools.SetActive(m_saleBtnObj, false);
				}
			}

			if (m_fishPercent > 1.0f)
			{
				if (!m_fishBtnObj.activeSelf)
				{
					NGUITools.SetActive(m_fishBtnObj, true);
				}

				StringBuilder fishSb = new StringBuilder();
				// Whole percent only, e.g. 37.8 shows as "37%".
				fishSb.AppendFormat("{0}%", (int)m_fishPercent);
				m_fishBtnLabel.text = fishSb.ToString();
			}
			else
			{
				if (m_fishBtnObj.activeSelf)
				{
					NGUITools.SetActive(m_fishBtnObj, false);
				}
			}

			// Resetting instead of subtracting 1 drops the time past one second, so each batch is
			// slightly longer than one second.
			m_deltaTime = 0f;
		}
	}

	/// <summary>
	/// Restores quest UI from saved data at startup and enables FixedUpdate; with no quest the
	/// request icon bounces, otherwise the slider shows and the reward icon bounces only if the
	/// target is already met.
	/// </summary>
	public void InitQuest()
	{
		m_gameManager = Singleton<GameManager>.instance;

		// 퀘스트
		if (m_gameManager.userSaveData.questFishIdx == 0)
		{
			if (!m_requestIcon.activeSelf)
			{
				NGUITools.SetActive(m_requestIcon, true);
			}
			m_requestIcon.transform.localPosition = new Vector3(m_requestIcon.transform.localPosition.x, 24.0f);

			if (m_requestIcon.transform.DOComplete() == 0)
			{
				m_requestIcon.transform.DOLocalJump(m_requestIcon.transform.localPosition, 10.0f, 1, 0.5f).SetLoops(-1);
			}

			if (m_rewardIcon.activeSelf)
			{
				m_rewardIcon.transform.DOKill();
				NGUITools.SetActive(m_rewardIcon, false);
			}

			if (m_questSliderObj.activeSelf)
			{
				NGUITools.SetActive(m_questSliderObj, false);
			}
		}
		else
		{
			if (m_requestIcon.activeSelf)
			{
				m_requestIcon.transform.DOKill();
				NGUITools.SetActive(m_requestIcon, false);
			}

			if (!m_questSliderObj.activeSelf)
			{
				NGUITools.SetActive(m_questSliderObj, true);
			}

			int fishNum = m_gameManager.GetFishNumber(m_gameManager.userSaveData.questFishIdx);

			if (fishNum >= m_gameManager.userSaveData.questFishQty)
			{
				m_questComplete = true;

				if (!m_rewardIcon.activeSelf)
				{
					NGUITools.SetActive(m_rewardIcon, true);
				}

				m_rewardIcon.transform.localPosition = new Vector3(m_rewardIcon.transform.localPosition.x, 24.0f);

				if (m_rewardIcon.transform.DOComplete() == 0)
				{
					m_rewardIcon.transform.DOLocalJump(m_rewardIcon.transform.localPosition, 10.0f, 1, 0.5f).SetLoops(-1);
				}
			}
			else
			{
				if (m_rewardIcon.activeSelf)
				{
					m_rewardIcon.transform.DOKill();
					NGUITools.SetActive(m_rewardIcon, false);
				}
			}

			m_questSlider.value = (float)fishNum / m_gameManager.userSaveData.questFishQty;
		}

		// GoldFish
		m_goldFishSlider.value = m_gameManager.userSaveData.goldFishWeight / 1000.0f;

		m_bStart = true;
	}


	/// <summary>
	/// Opens the quest popup in one of three states: reward ready (reward and 2x buttons), no quest
	/// (a newly drawn candidate and a request button), or quest in progress (progress only, no
	/// buttons). A second press while the popup is open does nothing.
	/// </summary>
	public void QuestBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		if (m_questPopupObj.activeSelf)
		{
			return;
		}

		NGUITools.SetActive(m_questPopupObj, true);

		// 내가 가진 fish의 수 저장 => 퀘스트팝업만 여는 상황인지 체크하는 역할
		int ownedFishNum = 0;

		// 클리어할 퀘스트가 없는 상태라면
		if (m_gameManager.userSaveData.questFishIdx == 0)
		{
			m_questComplete = false;
		}
		// 클리어할 퀘스트가 있는 상태라면
		else
		{
			// ownedFishNum stays 0 when no quest exists; it is filled only here and reused by the
			// progress label below.
			ownedFishNum = m_gameManager.GetFishNumber(m_gameManager.userSaveData.questFishIdx);

			if (ownedFishNum >= m_gameManager.userSaveData.questFishQty)
			{
				m_questComplete = true;
			}
			else
			{
				m_questComplete = false;
			}
		}

		if (m_questComplete)
		{
			if (m_questPopup.m_questLabel.gameObject.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_questLabel.gameObject, false);
			}

			if (!m_questPopup.m_quest2Label.gameObject.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_quest2Label.gameObject, true);
			}

			string fishKey = FishTable.key(m_gameManager.userSaveData.questFishIdx);
			m_questPopup.m_fishSprite.spriteName = FishTable.spriteFilename(fishKey);
			m_questPopup.m_fishLabel.text = string.Format("{0}\r\n{1}/{2}", LocalTable.text(FishTable.fishname(fishKey)), ownedFishNum, m_gameManager.userSaveData.questFishQty);

			if (m_questPopup.m_requestBtn.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_requestBtn, false);
			}

			if (!m_questPopup.m_rewardBtn.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_rewardBtn, true);
			}

			if (!m_questPopup.m_reward2xBtn.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_reward2xBtn, true);
			}

			// Fixed position for the normal reward button next to the 2x button in the reward
			// state.
			m_questPopup.m_rewardBtn.transform.localPosition = new Vector3(100.7f, -95.0f);
		}
		else
		{
			if (!m_questPopup.m_questLabel.gameObject.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_questLabel.gameObject, true);
			}

			if (m_questPopup.m_quest2Label.gameObject.activeSelf)
			{
				NGUITools.SetActive(m_questPopup.m_quest2Label.gameObject, false);
			}

			if (m_gameManager.userSaveData.questFishIdx == 0)
			{
				// 새로운 퀘스트 생성
				int fishItemLevel = m_gameManager.GetItemLevel(3);					// 물고기를 잡는 선원
				int maxFishIdx = ItemUpgradeTable.upgradeValueX(3, fishItemLevel);		// 잡고 있는 물고기 index 까지
				// Candidate fish are the five indexes up to the upgrade 3 value X, clamped at 1,
				// e.g. X = 7 gives 3 to 7 and X = 2 gives 1 to 2.
				int minFishIdx = maxFishIdx - 4;								// ValueX - 4

				if (minFishIdx < 1)
				{
					minFishIdx = 1;
				}

				int heroCount = m_gameManager.userSaveData.GetHeroCount();
				int addNum = 0;
				
				// Hero counts outside 1 to 5 leave addNum at 0.
				switch (heroCount)
				{
					case 1: addNum = 10; break;
					case 2: addNum = 30; break;
					case 3: addNum = 60; break;
					case 4: addNum = 100; break;
					case 5: addNum = 150; break;
				}

				// maxFishIdx + 1 because integer Random.Range excludes its upper bound.
				m_questFishIdx = Random.Range(minFishIdx, maxFishIdx + 1);

				// 량 => n+5 : n+10
				m_questFishQty = Random.Range(m_gameManager.userSaveData.questFishQty + addNum + 5, m_gameManager.userSaveData.questFishQty + addNum + 11);

				string fishKey = FishTable.key(m_questFishIdx);
				m_questPopup.m_fishSprite.spriteName = FishTable.spriteFilename(fishKey);
				m_questPopup.m_fishLabel.text = string.Format(LocalTable.text("UI_FISH_AMOUNT"), LocalTable.text(FishTable.fishname(fishKey)), m_questFishQty);

				if (!m_questPopup.m_requestBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_requestBtn, true);
				}

				if (m_questPopup.m_rewardBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_rewardBtn, false);
				}

				if (m_questPopup.m_reward2xBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_reward2xBtn, false);
				}
			}
			else
			{
				string fishKey = FishTable.key(m_gameManager.userSaveData.questFishIdx);
				m_questPopup.m_fishSprite.spriteName = FishTable.spriteFilename(fishKey);
				m_questPopup.m_fishLabel.text = string.Format("{0}\r\n{1}/{2}", LocalTable.text(FishTable.fishname(fishKey)), ownedFishNum, m_gameManager.userSaveData.questFishQty);

				if (m_questPopup.m_requestBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_requestBtn, false);
				}

				if (m_questPopup.m_rewardBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_rewardBtn, false);
				}

				if (m_questPopup.m_reward2xBtn.activeSelf)
				{
					NGUITools.SetActive(m_questPopup.m_reward2xBtn, false);
				}
			}
		}
	}

	// 퀘스트 수락
	public void QuestAcceptBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		// save
		m_gameManager.userSaveData.questFishIdx = m_questFishIdx;
		m_gameManager.userSaveData.questFishQty = m_questFishQty;
		m_gameManager.userSaveData.SaveData();

		m_gameManager.FishQuestIcon();

		// UI
		if (m_requestIcon.activeSelf)
		{
			m_requestIcon.transform.DOKill();
			NGUITools.SetActive(m_requestIcon, false);
		}

		if (!m_questSliderObj.activeSelf)
		{
			NGUITools.SetActive(m_questSliderObj, true);
		}

		if (m_questPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_questPopupObj, false);
		}
	}

	// 퀘스트 획득 ( 퀘스트를 수락해놓은 상태로 왔다가 팝업을 직접 열었을 때, 그리고 보상을 얻을 수 있는 상태일 때, 보상 얻기)
	public void QuestGainBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		// 물고기의 가격
		long curFishPrice = m_fishsalePage.GetCurrentFishPrice(m_gameManager.userSaveData.questFishIdx);

		if (m_gameManager.GetFishNumber(m_gameManager.userSaveData.questFishIdx) >= m_gameManager.userSaveData.questFishQty)
		{
			long rewardGold = 0;
			float rewardRate = 2.0f;

			int captainLevel = m_gameManager.userSaveData.GetCaptainLevel(8);
			int captainValueX = CaptainUpgradeTable.valueX(8, captainLevel);

			// The quest fish are consumed along with paying the gold; both are then written by
			// SaveStorageData and SaveData.
			m_gameManager.LessFishNumber(m_gameManager.userSaveData.questFishIdx, m_gameManager.userSaveData.questFishQty);

			rewardGold = (long)(curFishPrice * rewardRate) * m_gameManager.userSaveData.questFishQty;
			rewardGold += (long)(rewardGold * (captainValueX / 100.0f));

			m_gameManager.ChangeUserGold(rewardGold);

			// Only the index is cleared; questFishQty is kept as the base for the next quest's
			// amount.
			m_gameManager.userSaveData.questFishIdx = 0;
			m_gameManager.SaveStorageData();
			m_gameManager.userSaveData.SaveData();

			m_questComplete = false;

			m_gameManager.FishQuestIcon();

			GameObject gainObj = NGUITools.AddChild(m_gainEffectRoot, m_gainPrefab);
			GameObject gainChildObj = gainObj.transform.GetChild(0).gameObject;
			GoldGainEffect gainEffect = gainChildObj.GetComponent<GoldGainEffect>();
			gainEffect.SetGold(rewardGold);

			if (!m_gameManager.m_sfxOff)
			{
				Singleton<SoundManager>.instance.PlaySFX("QUEST_REWARD");
			}
		}

		// UI
		if (!m_requestIcon.activeSelf)
		{
			NGUITools.SetActive(m_requestIcon, true);
		}
		m_requestIcon.transform.localPosition = new Vector3(m_requestIcon.transform.localPosition.x, 24.0f);

		if (m_requestIcon.transform.DOComplete() == 0)
		{
			m_requestIcon.transform.DOLocalJump(m_requestIcon.transform.localPosition, 10.0f, 1, 0.5f).SetLoops(-1);
		}

		if (m_rewardIcon.activeSelf)
		{
			m_rewardIcon.transform.DOKill();
			NGUITools.SetActive(m_rewardIcon, false);
		}

		if (m_questSliderObj.activeSelf)
		{
			NGUITools.SetActive(m_questSliderObj, false);
		}

		if (m_questPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_questPopupObj, false);
		}

		// Drops the ad handlers if an ad flow was started, so a later ad cannot pay this quest a
		// second time.
		if (m_ad)
		{
			CommonAdManager.OnFinishAd -= OnFinishAd;
			CommonAdManager.OnSkippedAd -= OnSkippedAd;
			CommonAdManager.OnFailedAd -= OnFailedAd;
			AdColony.OnVideoFinished -= OnVideoFinished;
			m_ad = false;
		}
	}

	/// <summary>
	/// Subscribes the ad result handlers once, then asks CommonAdManager to show an ad; the reward
	/// is paid only later, in OnFinishAd.
	/// </summary>
	public void QuestAdGainBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		if (!m_ad)
		{
			CommonAdManager.OnFinishAd += OnFinishAd;
			CommonAdManager.OnSkippedAd += OnSkippedAd;
			CommonAdManager.OnFailedAd += OnFailedAd;

			AdColony.OnVideoFinished += OnVideoFinished;

			m_ad = true;
		}

		// Records the current online time on the popup just before the ad starts.
		m_questPopup.m_2xTime = Singleton<TimeManager>.instance.GetOnlineTime();
		Singleton<CommonAdManager>.instance.Show();
	}
	/// <summary>
	/// Same payout and UI reset as QuestGainBtn but at four times the fish price, e.g. price 50, 10
	/// fish, X = 20 gives 2000 plus 400, so 2400 gold.
	/// </summary>
	void OnFinishAd()
	{
		// 물고기의 가격
		long curFishPrice = m_fishsalePage.GetCurrentFishPrice(m_gameManager.userSaveData.questFishIdx);

		if (m_gameManager.GetFishNumber(m_gameManager.userSaveData.questFishIdx) >= m_gameManager.userSaveData.questFishQty)
		{
			long rewardGold = 0;
			float rewardRate = 4.0f;

			int captainLevel = m_gameManager.userSaveData.GetCaptainLevel(8);
			int captainValueX = CaptainUpgradeTable.valueX(8, captainLevel);

			m_gameManager.LessFishNumber(m_gameManager.userSaveData.questFishIdx, m_gameManager.userSaveData.questFishQty);

			rewardGold = (long)(curFishPrice * rewardRate) * m_gameManager.userSaveData.questFishQty;
			rewardGold += (long)(rewardGold * (captainValueX / 100.0f));

			m_gameManager.ChangeUserGold(rewardGold);

			m_gameManager.userSaveData.questFishIdx = 0;
			m_gameManager.SaveStorageData();
			m_gameManager.userSaveData.SaveData();

			m_questComplete = false;

			m_gameManager.FishQuestIcon();

			GameObject gainObj = NGUITools.AddChild(m_gainEffectRoot, m_gainPrefab);
			GameObject gainChildObj = gainObj.transform.GetChild(0).gameObject;
			GoldGainEffect gainEffect = gainChildObj.GetComponent<GoldGainEffect>();
			gainEffect.SetGold(rewardGold);

			if (!m_gameManager.m_sfxOff)
			{
				Singleton<SoundManager>.instance.PlaySFX("QUEST_REWARD");
			}
		}

		// UI
		if (!m_requestIcon.activeSelf)
		{
			NGUITools.SetActive(m_requestIcon, true);
		}
		m_requestIcon.transform.localPosition = new Vector3(m_requestIcon.transform.localPosition.x, 24.0f);

		if (m_requestIcon.transform.DOComplete() == 0)
		{
			m_requestIcon.transform.DOLocalJump(m_requestIcon.transform.localPosition, 10.0f, 1, 0.5f).SetLoops(-1);
		}

		if (m_rewardIcon.activeSelf)
		{
			m_rewardIcon.transform.DOKill();
			NGUITools.SetActive(m_rewardIcon, false);
		}

		if (m_questSliderObj.activeSelf)
		{
			NGUITools.SetActive(m_questSliderObj, false);
		}

		if (m_questPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_questPopupObj, false);
		}

		if (m_ad)
		{
			CommonAdManager.OnFinishAd -= OnFinishAd;
			CommonAdManager.OnSkippedAd -= OnSkippedAd;
			CommonAdManager.OnFailedAd -= OnFailedAd;
			AdColony.OnVideoFinished -= OnVideoFinished;
			m_ad = false;
		}
	}

	/// <summary>
	/// Handlers stay subscribed after a skip, so the player can retry without subscribing again.
	/// </summary>
	void OnSkippedAd()
	{
		NGUITools.SetActive(m_msgPopup.gameObject, true);
		m_msgPopup.SetMsg(MsgPopup.Key.NOTTIME_AD);
	}

	/// <summary>
	/// When CommonAdManager fails, an AdColony video is tried instead; its result arrives in
	/// OnVideoFinished.
	/// </summary>
	void OnFailedAd()
	{
		AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
	}

	/// <summary>
	/// Pays through OnFinishAd only when AdColony reports the ad was shown, otherwise shows a
	/// load-failure message.
	/// </summary>
	void OnVideoFinished(bool adWasShown)
	{
		if (adWasShown)
		{
			OnFinishAd();
		}
		else
		{
			NGUITools.SetActive(m_msgPopup.gameObject, true);
			m_msgPopup.SetMsg(MsgPopup.Key.FAILED_LOAD_AD);
		}
	}

	/// <summary>
	/// Closing the popup also unsubscribes any pending ad handlers, so an ad finishing afterwards
	/// pays nothing.
	/// </summary>
	public void QuestCloseBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		if (m_questPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_questPopupObj, false);
		}

		if (m_ad)
		{
			CommonAdManager.OnFinishAd -= OnFinishAd;
			CommonAdManager.OnSkippedAd -= OnSkippedAd;
			CommonAdManager.OnFailedAd -= OnFailedAd;
			AdColony.OnVideoFinished -= OnVideoFinished;
			m_ad = false;
		}
	}

	// 돌고래
	void resetDolphinEvent()
	{
		// Target grows by 20 per sailor and per hero, e.g. 3 sailors and 1 hero give 20 + 60 + 20
		// = 100.
		m_dolphinQty = 20 + ( m_gameManager.userSaveData.sailorCount * 20 ) + ( m_gameManager.userSaveData.GetHeroCount() * 20 );
		m_dolphinCount = 0;
		m_dolphinSlider.value = (float)m_dolphinCount / m_dolphinQty;
	}

	/// <summary>
	/// Counts one dolphin toward the fever; when the count reaches the target it starts a 15-second
	/// event, moves the side panels off screen, switches the music and GameManager's dolphin mode,
	/// and FixedUpdate undoes all of this when the timer runs out.
	/// </summary>
	public void addDolphinCount()
	{
		// m_dolphinQty is 0 before the first call and right after an event starts, so this also
		// prevents division by zero in the slider value.
		if (m_dolphinQty == 0)
		{
			// 새로운 수치 얻기
			resetDolphinEvent();
		}

		// 발동 중이 아니라면
		if (m_dolphinTime > 0.0f)
		{
			return;
		}

		m_dolphinCount++;

		m_dolphinSlider.value = (float)m_dolphinCount / m_dolphinQty;

		if (m_dolphinCount >= m_dolphinQty)
		{
			// 돌고래 이벤트 시작!
			m_dolphinGainTextLabel.text = LocalTable.text("UI_FEVER_OBTAIN");

			m_gameManager.userSaveData.AddRecordDolphinCount(1);
			// Equality means the achievement is sent only on the call that lands exactly on the
			// goal.
			if (m_gameManager.userSaveData.record_dolphinCount == AchievementsTable.goal(16))
			{
				if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
				{
					SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(16));
				}
			}

			// 초기화
			m_dolphinQty = 0;
			m_dolphinCount = 0;
			m_dolphinTime = 15f;	// 15초간 진행
			m_dolphinGainCount = 0;
			
			NGUITools.SetActive(m_uiTopObj, false);
			NGUITools.SetActive(m_uiMapObj, false);

			m_uiLeftObj.transform.localPosition = new Vector3(-1000.0f, m_uiLeftObj.transform.localPosition.y);
			m_uiRightObj.transform.localPosition = new Vector3(2000.0f, m_uiRightObj.transform.localPosition.y);

			m_gameManager.ChangeDolphinMode(true);
			// 배경음 돌리기
			Singleton<SoundManager>.instance.PlayBGM("DOLPHIN_BGM");

			if (!m_dolphinGainBox.activeSelf)
			{
				NGUITools.SetActive(m_dolphinGainBox, true);
			}

			if (!m_dolphinEffect.activeSelf)
			{
				NGUITools.SetActive(m_dolphinEffect, true);
			}
		}
	}

	/// <summary>
	/// Adds to the total shown in the gain box during a dolphin event and refreshes the label.
	/// </summary>
	public void addDolphinGainCount(int gainNum)
	{
		m_dolphinGainCount += gainNum;
		m_dolphinGainLabel.text = m_dolphinGainCount.ToString();
	}

	/// <summary>
	/// Counts one caught gold fish toward achievements, then opens the popup with the stored weight
	/// and that weight plus fishWeight.
	/// </summary>
	public void AddGoldFish(int fishWeight)
	{
		m_gameManager.userSaveData.AddRecordGoldfishCount(1);
		// The feat level runs from 0 to 3; at most one level is gained per call.
		if (m_gameManager.userSaveData.feat_goldfishLevel < 3)
		{
			// The goal for the next level is checked at level + 13; after the increment, level +
			// 12 names that same achievement, e.g. level 0 checks goal 13 and unlocks ID 13.
			if (m_gameManager.userSaveData.record_goldfishCount >= AchievementsTable.goal(m_gameManager.userSaveData.feat_goldfishLevel + 13))
			{
				m_gameManager.userSaveData.feat_goldfishLevel += 1;

				// 업적 완료
				if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
				{
					string googleID = AchievementsTable.googleID(m_gameManager.userSaveData.feat_goldfishLevel + 12);
					SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(googleID);
				}
			}
		}

		if (!m_goldFishPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_goldFishPopupObj, true);
		}

		m_goldFishPopup.Open(m_gameManager.userSaveData.goldFishWeight, m_gameManager.userSaveData.goldFishWeight + fishWeight);
		// Slider shows the stored weight as a fraction of 1000, read after Open has run.
		m_goldFishSlider.value = m_gameManager.userSaveData.goldFishWeight / 1000.0f;
	}

	public void GoldFishBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		if (!m_goldFishPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_goldFishPopupObj, true);
		}

		m_goldFishPopup.Open();
	}

	/// <summary>
	/// Refreshes the slider on close from the saved gold fish weight.
	/// </summary>
	public void GoldFishCloseBtn()
	{
		if (!m_gameManager.m_sfxOff)
		{
			SoundManager.PlayButtonClickSound();
		}

		if (m_goldFishPopupObj.activeSelf)
		{
			NGUITools.SetActive(m_goldFishPopupObj, false);
		}

		m_goldFishSlider.value = m_gameManager.userSaveData.goldFishWeight / 1000.0f;
	}

	public void FishEventHelp()
	{
		SoundManager.PlayButtonClickSound();
		NGUITools.SetActive(m_msgPopupObj, true);
		m_msgPopup.SetMsg(5);
	}

	public void FullAdsBtn()
	{
		SoundManager.PlayButtonClickSound();
		m_gameManager.FullPopupAdsOpen();
	}

	public void AddFishBtn()
	{
		SoundManager.PlayButtonClickSound();
		// Zeroing m_fishPercent after handing it over makes the next one-second tick hide the fish
		// button, since 0 is not above 1.
		m_gameManager.AddSaveFish(m_fishPercent); m_fishPercent = 0.0f;
	}
}
