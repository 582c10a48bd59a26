/*
 * Runs a roulette mini-game in which spins add points and the total score picks a reward.
 * InitMiniGame must run first: it resets the score, gives two free spins and one ad-funded spin,
 * and subscribes to the ad callbacks once. SpinBtn, or a finished ad through OnFinishAd, starts
 * the spinner. SpinResult then adds the landed slot's points and pulses the matching reward-tier
 * label. ResultPopupOpen turns the score into a reward or, below the lowest tier, closes the game.
 * isRotating is shared by every spin entry point so that only one spin runs at a time.
 */
using UnityEngine;
using DG.Tweening;

public class MiniGame : MonoBehaviour {
    /// <summary>
    /// Set in InitMiniGame; ResultPopupOpen reads it, so calling that before InitMiniGame leaves it
    /// null.
    /// </summary>
    GameManager m_gameManager;

    [SerializeField] UILabel m_ScoreTextLabel;
    
    [SerializeField] SpinnerDG m_Spinner;
    [SerializeField] Animator m_SpinAnimator;
    [SerializeField] UILabel m_ScoreLabel;
    [SerializeField] UILabel m_CountLabel;

    [SerializeField] GameObject m_SpinBtn;
    [SerializeField] UILabel m_SpinBtnLabel;
    [SerializeField] GameObject m_AdSpinBtn;
    [SerializeField] UILabel m_AdSpinBtnLabel;
    [SerializeField] GameObject m_StopBtn;
    [SerializeField] UILabel m_StopBtnLabel;

    [SerializeField] GameObject m_ResultPopup;
    [SerializeField] UISprite m_ResultSprite;
    [SerializeField] UILabel m_ResultAmountLabel;
    [SerializeField] UILabel m_ResultTitleLabel;
    [SerializeField] UILabel[] m_ResultTextLabel;
    [SerializeField] UILabel m_ResultBtnLabel;

    [SerializeField] GameObject m_gainEffectRoot;
    [SerializeField] GameObject m_gainPrefab;

    [SerializeField] MsgPopup m_msgPopup;

    int m_nScore = 0;
    int m_nSpinCount = 0;
    int m_nAdSpinCount = 0;
    int m_nGainAmount = 0;
    int m_nGainType = 1;     // 0: 꽝, 1: 보상 골드 , 2: 다이아, 3: 스톤
    /// <summary>
    /// Upper bound for the gold reward, recomputed in InitMiniGame from the gold-increase level.
    /// </summary>
    int m_gainMoney;
    bool isRotating = false;
    /// <summary>
    /// True while the four ad handlers are subscribed; it stops a repeated InitMiniGame from adding
    /// them twice and lets cleanup remove them only once.
    /// </summary>
    bool m_ad = false;
    /// <summary>
    /// Set when an ad-funded spin starts, so that SpinResult opens the result popup as soon as that
    /// spin lands.
    /// </summary>
    bool m_adFinish = false;

    /// <summary>
    /// Static button and title texts are localized once, while per-round texts are set in
    /// InitMiniGame.
    /// </summary>
    void Start ()
    {
        m_ScoreTextLabel.text = LocalTable.text("UI_POINT_TEXT");
        m_SpinBtnLabel.text = LocalTable.text("BT_SWING");
        m_AdSpinBtnLabel.text = LocalTable.text("BT_MINIGAME_AD");
        m_StopBtnLabel.text = LocalTable.text("BT_STOP");
        m_ResultTitleLabel.text = LocalTable.text("UI_MINIGAME_RESULT");
        m_ResultBtnLabel.text = LocalTable.text("BT_CHECK");
    }

    public void InitMiniGame()
    {
        m_gameManager = GameManager.instance;
        if (!m_ad)
        {
            CommonAdManager.OnFinishAd += OnFinishAd;
            CommonAdManager.OnSkippedAd += OnSkippedAd;
            CommonAdManager.OnFailedAd += OnFailedAd;
            AdColony.OnVideoFinished += OnVideoFinished;
            m_ad = true;
        }

        m_adFinish = false;
        // A spin stopped by ResultPopupOpen never reaches SpinResult, which clears this.
        isRotating = false;

        m_nScore = 0;
        // Two free spins and one ad spin per round; the ad spin only becomes reachable after both
        // free spins are used.
        m_nSpinCount = 2;
        m_nAdSpinCount = 1;

        if (!m_SpinBtn.activeSelf)
        {
            NGUITools.SetActive(m_SpinBtn, true);
        }

        if (m_AdSpinBtn.activeSelf)
        {
            NGUITools.SetActive(m_AdSpinBtn, false);
        }

        if (m_StopBtn.activeSelf)
        {
            NGUITools.SetActive(m_StopBtn, false);
        }

        m_ResultTextLabel[0].text = LocalTable.text("UI_MINIGAME_SCORETABLE1");
        m_ResultTextLabel[1].text = LocalTable.text("UI_MINIGAME_SCORETABLE2");

        // With a gold-increase ratio of 1.5, the value becomes 200000 * 1.5 = 300000, truncated to
        // int, and the third tier label shows it.
        m_gainMoney = 200000;
        int nGainLv = GameManager.instance.userSaveData.GetGoldIncrease();
        float fGainRatio = GoldIncreaseTable.increase(nGainLv);
        m_gainMoney = (int)(m_gainMoney * fGainRatio);
        string levelText = LocalTable.text("UI_MINIGAME_SCORETABLE3");
        m_ResultTextLabel[2].text = string.Format(levelText, m_gainMoney);

        // The animator stays frozen until a spin starts and is frozen again in SpinResult.
        m_SpinAnimator.speed = 0;
        UpdateText();
        SoundManager.instance.PlayBGM("PUB_BGM");
    }

    void UpdateText()
    {
        m_ScoreLabel.text = m_nScore.ToString();
        string text = LocalTable.text("UI_MINIGAME_COUNT");
        // Localized strings hold a literal backslash-n, which is turned into a real line break
        // before the remaining spin count fills the {0} slot.
        text = text.Replace("\\n", "\n");
        m_CountLabel.text =  string.Format(text, m_nSpinCount);
    }

    public void SpinBtn()
    {
        // With no free spins left, the call does nothing and logs nothing.
        if (m_nSpinCount > 0)
        {
            if (!isRotating)
            {
                SoundManager.PlayButtonClickSound();
                m_Spinner.Spin();

                isRotating = true;
                Debug.Log("spin!");
                m_SpinAnimator.speed = 1.0f;
                m_nSpinCount--;

                UpdateText();
                SoundManager.instance.PlaySFX("ROULETTE");
            }
            else
            {
                Debug.Log("spin fail!");
            }
        }
    }

    public void AdSpinBtn()
    {
        if (m_nAdSpinCount > 0)
        {
            if (!isRotating)
            {
                SoundManager.PlayButtonClickSound();
                // The ad spin is used up as soon as the ad is requested, so a skipped or failed ad
                // still costs it; the spin itself starts in OnFinishAd.
                CommonAdManager.instance.Show();
                m_nAdSpinCount--;
            }
            else
            {
                Debug.Log("spin fail!");
            }
        }
    }

    /// <summary>
    /// Reached from CommonAdManager or from the AdColony fallback; it does not touch m_nSpinCount
    /// because the ad spin was already counted in AdSpinBtn.
    /// </summary>
    void OnFinishAd()
    {
        if (!isRotating)
        {
            m_Spinner.Spin();
            isRotating = true;
            m_adFinish = true;
            Debug.Log("spin!");
            m_SpinAnimator.speed = 1.0f;

            UpdateText();
            SoundManager.instance.PlaySFX("ROULETTE");
        }
    }

    void OnSkippedAd()
    {
        NGUITools.SetActive(m_msgPopup.gameObject, true);
        m_msgPopup.SetMsg(MsgPopup.Key.NOTTIME_AD);
    }

    void OnFailedAd()
    {
        // When the main ad provider fails, an AdColony video is tried instead; its outcome arrives
        // in OnVideoFinished.
        AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
    }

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

    public void SpinResult(int idx)
    {
        m_SpinAnimator.speed = 0;
        // Slot indices 1 to 8 each add fixed points, and any other index adds nothing. For
        // example, landing 7 and then 1 gives 15000 + 10000 = 25000, the top tier.
        switch (idx)
        {
            case 1:
                m_nScore += 10000;
                break;
            case 2:
                m_nScore += 4000;
                break;
            case 3:
                m_nScore += 5000;
                break;
            case 4:
                m_nScore += 2500;
                break;
            case 5:
                m_nScore += 8000;
                break;
            case 6:
                m_nScore += 3000;
                break;
            case 7:
                m_nScore += 15000;
                break;
            case 8:
                m_nScore += 4500;
                break;
        }
        UpdateText();

        // Tiers are 10000–14999 for label 2 (gold), 15000–24999 for label 1 (stone) and 25000 or
        // more for label 0 (gem). DOComplete finishes any running tween and returns how many it
        // completed, so a new punch starts only when none was already playing.
        if (m_nScore >= 10000 && m_nScore < 15000)
        {
            if(m_ResultTextLabel[2].gameObject.transform.DOComplete() == 0)
                m_ResultTextLabel[2].gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f, 10, 1);
        }
        else if (m_nScore >= 15000 && m_nScore < 25000)
        {
            if (m_ResultTextLabel[1].gameObject.transform.DOComplete() == 0)
                m_ResultTextLabel[1].gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f, 10, 1);
        }
        else if( m_nScore >= 25000 )
        {
            if (m_ResultTextLabel[0].gameObject.transform.DOComplete() == 0)
                m_ResultTextLabel[0].gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f, 10, 1);
        }

        // After the last free spin, the spin button is replaced by the stop button, and by the ad
        // button if the ad spin is still unused.
        if (m_nSpinCount <= 0)
        {
            if (m_SpinBtn.activeSelf)
                NGUITools.SetActive(m_SpinBtn, false);

            if (m_nAdSpinCount > 0 && !m_AdSpinBtn.activeSelf)
                NGUITools.SetActive(m_AdSpinBtn, true);

            if (!m_StopBtn.activeSelf)
                NGUITools.SetActive(m_StopBtn, true );

        }

        // The ad spin is always the last one, so the round ends here.
        if(m_adFinish == true)
        {
            ResultPopupOpen();
        }

        Debug.Log("SpinResult = " + idx );
        // Cleared last, so no new spin can start while this result is still being applied.
        isRotating = false;
    }

    public void ResultPopupOpen() {

        // Stopping mid-spin cancels the spinner; SpinResult is then skipped, so InitMiniGame
        // resets isRotating for the next round.
        if (isRotating == true)
        {
            Debug.Log("stop");
            m_Spinner.CancelSpin();
        }

        // Every call counts one gambling session; the achievement unlocks only when the count
        // equals the goal exactly, and only while Google Play is connected.
        m_gameManager.userSaveData.AddRecordGamblingCount(1);
        if (m_gameManager.userSaveData.record_gamblingCount == AchievementsTable.goal(17))
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(17));
            }
        }

        // While the popup is already showing, no new reward is rolled or granted.
        if (!m_ResultPopup.activeSelf)
        {
            if (m_nScore < 10000)
            {
                m_nGainType = 0;
            }
            else if (m_nScore >= 10000 && m_nScore < 15000)
            {
                m_nGainType = 1;
                // Integer Random.Range excludes its maximum. With m_gainMoney at 300000, gold
                // falls in 5000–299999, stones in 10–50 and gems in 1–10.
                m_nGainAmount = UnityEngine.Random.Range(5000, m_gainMoney);
                m_ResultSprite.spriteName = "ui_icon_gold";
            }
            else if (m_nScore >= 15000 && m_nScore < 25000)
            {
                m_nGainType = 3;
                m_nGainAmount = UnityEngine.Random.Range(10, 51);
                m_ResultSprite.spriteName = "ui_icon_ston";
            }
            else
            {
                m_nGainType = 2;
                m_nGainAmount = UnityEngine.Random.Range(1, 11);
                m_ResultSprite.spriteName = "ui_icon_jem";
            }

            // A score below 10000 grants nothing and skips the popup, doing the same ad cleanup
            // and deactivation as ResultPopupClose.
            if (m_nGainType != 0)
            {
                NGUITools.SetActive(m_ResultPopup, true);
                m_ResultAmountLabel.text = m_nGainAmount.ToString();
                m_gameManager.RewardMinigame(m_nGainType, m_nGainAmount);
            }
            else
            {
                SoundManager.instance.StopBGM();
                if (m_ad)
                {
                    CommonAdManager.OnFinishAd -= OnFinishAd;
                    CommonAdManager.OnSkippedAd -= OnSkippedAd;
                    CommonAdManager.OnFailedAd -= OnFailedAd;
                    AdColony.OnVideoFinished -= OnVideoFinished;
                    m_ad = false;
                }
                if (m_ResultPopup.activeSelf)
                {
                    NGUITools.SetActive(m_ResultPopup, false);
                }
                NGUITools.SetActive(gameObject, false);
            }
        }
    }

    public void ResultPopupClose()
    {
        SoundManager.instance.StopBGM();
        // The gain effect is spawned under m_gainEffectRoot; the prefab's first child must carry
        // the RouletteEffect that shows the type and amount.
        GameObject gainObj = NGUITools.AddChild(m_gainEffectRoot, m_gainPrefab);
        GameObject layerObj = gainObj.transform.GetChild(0).gameObject;
        RouletteEffect effect = layerObj.GetComponent<RouletteEffect>();
        effect.SetGain(m_nGainType, m_nGainAmount);

        if (m_ad)
        {
            CommonAdManager.OnFinishAd -= OnFinishAd;
            CommonAdManager.OnSkippedAd -= OnSkippedAd;
            CommonAdManager.OnFailedAd -= OnFailedAd;
            AdColony.OnVideoFinished -= OnVideoFinished;
            m_ad = false;
        }

        if (m_ResultPopup.activeSelf)
        {
            NGUITools.SetActive(m_ResultPopup, false);
        }
        NGUITools.SetActive(gameObject, false);
    }
}
