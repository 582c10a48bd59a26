/*
 * Runs one pet's production cycle. Create sets up the harvest balloon button and loads the
 * remaining production time. FixedUpdate then counts that time down in batches of at least 0.1 s.
 * When the time drops below zero the pet enters HarvestWait and shows the balloon; onFishBtn or a
 * five-second timer then calls DoHarvest, which grants the reward, restarts the cycle from
 * PetUpgradeTable and saves. Tapping the balloon while Idle shows a timed info label that
 * FixedUpdate rebuilds each batch. A shop copy (bShop) gets no balloon and no countdown.
 */
using System.Text;
using UnityEngine;
using DG.Tweening;

public class Pet : MonoBehaviour
{
    /// <summary>
    /// Set from the singleton in Create, ExperiencePet and onExperienceBtn. FixedUpdate, DoHarvest
    /// and onFishBtn rely on it being set, so Create must have run before they do.
    /// </summary>
    GameManager m_gameManager;

    public enum State
    {
        Idle,
        HarvestWait
    }

    public enum Level
    {
        MAX = 10
    }

    /// <summary>
    /// Pet kind from 1 to 4. It chooses the button position, the sprite, the reward type, the sound
    /// name and the localized text key. With any other value DoHarvest grants no reward.
    /// </summary>
    [SerializeField] int m_petIdx;

    [SerializeField] GameObject m_TimeLabelObj;
    [SerializeField] UILabel m_TimeLabel;
    [SerializeField] TweenAlpha m_timeAlpha;
    /// <summary>
    /// Set at the end of Create. Until then Start disables the pet button and FixedUpdate does
    /// nothing.
    /// </summary>
    bool m_bStart;
    /// <summary>
    /// True for a display-only shop copy: no collider is enabled, no balloon is created and no
    /// countdown runs.
    /// </summary>
    bool m_bShop;

    [SerializeField] GameObject m_petBody;  // 펫 오브젝트
    [SerializeField] GameObject m_FishBtnPrefab; // 버튼 프리팹

    CatchBalloon m_CatchBalloon; // 고양이 풍선

    GameObject m_FishBtnCenter;  // 고양이 풍선
    UISprite m_FishSprite; // sprite
    [SerializeField] GameObject m_gainPrefab; // 획득 프리팹

    public GameObject m_ExperienceBtn;
    public bool m_Experience;

    [SerializeField] BoxCollider m_PetBox;
    [SerializeField] UIButton m_PetBtn;   // 펫 버튼
    [SerializeField] UIButtonScale m_PetBtnScale;   // 펫 버튼
    [SerializeField] GameObject m_PetTimeLabel;

    State m_State;
    /// <summary>
    /// Seconds left until the next harvest. Create loads it, and FixedUpdate and TimeCalculations
    /// reduce it. It can go below zero until DoHarvest resets it.
    /// </summary>
    private float m_productTime; //생산시간
    /// <summary>
    /// Seconds left before a waiting harvest is collected automatically. It is set to 5 on entering
    /// HarvestWait.
    /// </summary>
    private float m_harvestWaitTime = 0;

    int m_GainNumber = 1; // 획득할 수량

    /// <summary>
    /// Time summed since FixedUpdate last did its work. It is used up and zeroed once it reaches
    /// 0.1 s.
    /// </summary>
    float m_deltaTime;
    /// <summary>
    /// Seconds the info label stays visible. onFishBtn resets it to 5 each time it opens the label.
    /// </summary>
    float m_textTime = 3f;
    bool m_textShow;

    private void Start()
    {
        // Unity calls Start after instantiation. If Create has not run by then, the pet button and
        // its scale effect are disabled; calling Create right after instantiation leaves them
        // enabled.
        if(!m_bStart)
        {
            m_PetBtn.enabled = false;
            m_PetBtnScale.enabled = false;
        }
    }

    /// <summary>
    /// Each call adds a new balloon button under the pet body, so call it once per pet. bShop
    /// selects the display-only mode.
    /// </summary>
    public void Create(bool bShop)
    {
        m_gameManager = Singleton<GameManager>.instance;
        m_bShop = bShop;

        m_State = State.Idle;
        if(!m_bShop)
        {
            m_PetBox.enabled = true;
        }
        m_PetBtn.enabled = true;
        m_PetBtnScale.enabled = true;
        NGUITools.SetActive(m_PetTimeLabel, true);

        if(!m_bShop)
        {
            // 펫 종류에따른 버튼위치 설정
            m_FishBtnCenter = NGUITools.AddChild(m_petBody, m_FishBtnPrefab);   // 버튼 프리팹을 펫 리셋위치에 생성
            // An index outside 1 to 4 keeps the prefab's own local position and sprite.
            switch (m_petIdx)
            {
                case 1:
                    m_FishBtnCenter.transform.localPosition = new Vector3(0, 180, 0); // 생산물 버튼이 xxx에 위치
                    break;
                case 2:
                    m_FishBtnCenter.transform.localPosition = new Vector3(0, 160, 0); // 생산물 버튼이 xxx에 위치
                    break;
                case 3:
                    m_FishBtnCenter.transform.localPosition = new Vector3(0, 100, 0); // 생산물 버튼이 xxx에 위치
                    break;
                case 4:
                    m_FishBtnCenter.transform.localPosition = new Vector3(0, 110, 0); // 생산물 버튼이 xxx에 위치
                    break;
            }
            CatchBalloon catchballoon = m_FishBtnCenter.GetComponent<CatchBalloon>();
            m_CatchBalloon = catchballoon;

            m_FishSprite = catchballoon.m_Fish;
            // 펫 종류에따른 버튼 이미지 설정
            switch (m_petIdx)
            {
                case 1:
                    m_FishSprite.spriteName = "mat_001";   // 버튼의 이미지는 n번이고
                    break;
                case 2:
                    m_FishSprite.spriteName = "ui_icon_jem";   // 버튼의 이미지는 n번이고
                    break;
                case 3:
                    m_FishSprite.spriteName = "ui_icon_ston";   // 버튼의 이미지는 n번이고
                    break;
                case 4:
                    m_FishSprite.spriteName = "ui_icon_gold";   // 버튼의 이미지는 n번이고
                    break;
            }

            // The balloon starts hidden; FixedUpdate shows it when production finishes.
            NGUITools.SetActive(m_FishBtnCenter, false);   // 버튼 비활성화
            NGUITools.SetActive(m_CatchBalloon.m_Label.gameObject, false);   // 버튼 비활성화
            NGUITools.SetActive(m_CatchBalloon.m_Fish2.gameObject, false);   // 버튼 비활성화
            NGUITools.SetActive(m_TimeLabelObj, false);

            UIButton button = catchballoon.m_FishBtn; // 버튼 초기화
            // The handler is bound by method name, so onFishBtn must keep that exact name for the
            // balloon click to reach it.
            EventDelegate btn_delegate = new EventDelegate(gameObject.GetComponent<Pet>(), "onFishBtn");
            EventDelegate.Add(button.onClick, btn_delegate); // 완료

            int time = m_gameManager.userSaveData.GetPetTimeData(m_petIdx);
            // A saved value of 9999 is treated as no saved time, and the full cycle comes from the
            // upgrade table in minutes converted to seconds. For example, 3 minutes gives 180.
            if (time != 9999)
            {
                m_productTime = time;
            }
            else 
            {
                int petLevel = m_gameManager.userSaveData.GetPetLevel(m_petIdx);
                m_productTime = PetUpgradeTable.valueY(m_petIdx, petLevel) * 60; // 펫 데이터별 생산 시간 (분)
            }
            // Clears accumulated time so the first FixedUpdate batch starts from zero.
            m_deltaTime = 0;
        }
        m_bStart = true;
    }

    public void ExperiencePet()
    {
        m_gameManager = Singleton<GameManager>.instance;
        m_Experience = true;
        NGUITools.SetActive(m_ExperienceBtn, true);

        // The looping jump starts only when none is running, so repeated calls do not stack jumps.
        if(!DOTween.IsTweening(m_ExperienceBtn.transform))
        {
            // Jumps 10 units in place once every 0.5 s and loops without end.
            m_ExperienceBtn.transform.DOLocalJump(m_ExperienceBtn.transform.localPosition, 10, 1, 0.5f, false).SetLoops(-1);
        }
    }

    /// <summary>
    /// Subtracts elapsed seconds supplied by the caller in one step. If this crosses zero, the next
    /// FixedUpdate batch moves the pet to HarvestWait.
    /// </summary>
    public void TimeCalculations(int deltaTime)
    {
        m_productTime -= deltaTime;
    }

    private void FixedUpdate()
    {
        if(m_bShop)
        {
            return;
        }
        if(!m_bStart)
        {
            return;
        }

        // In FixedUpdate, Time.deltaTime is the fixed step. Steps are summed and processed only
        // once the total reaches 0.1 s, and every timer is then reduced by that whole total.
        m_deltaTime += Time.deltaTime;
        if(m_deltaTime < 0.1f)
        {
            return;
        }
        if (m_State == State.Idle)
        {
            m_productTime -= m_deltaTime;
            // On crossing zero the reward amount is fixed for this harvest, so a level change
            // during HarvestWait does not alter it.
            if (m_productTime < 0)
            {
                int petLevel = m_gameManager.userSaveData.GetPetLevel(m_petIdx);
                m_State = State.HarvestWait;
                m_harvestWaitTime = 5f;
                m_GainNumber = PetUpgradeTable.valueX(m_petIdx, petLevel); // 펫 데이터별 획득 수량 

                // For the gold pet the amount is scaled by the gold-increase factor and truncated.
                // For example, 7 × 1.5 = 10.5 gives 10.
                if (m_petIdx == 4)
                {
                    int increaseLv = m_gameManager.userSaveData.GetGoldIncrease();
                    float increaseValue = GoldIncreaseTable.increase(increaseLv);
                    m_GainNumber = (int)(m_GainNumber * increaseValue);
                }

                // The negative remainder is cast to int, which truncates toward zero, so -0.3 is
                // stored as 0; it is then written out with SaveData.
                m_gameManager.userSaveData.SetPetTimeData(m_petIdx, (int)m_productTime);
                m_gameManager.userSaveData.SaveData();
                NGUITools.SetActive(m_FishBtnCenter, true);
                NGUITools.SetActive(m_CatchBalloon.m_Balloon, true);
                NGUITools.SetActive(m_CatchBalloon.m_Label.gameObject, false);   // 버튼 비활성화
                NGUITools.SetActive(m_CatchBalloon.m_Fish2.gameObject, false);   // 버튼 비활성화

                // An open info label is closed because its countdown text no longer applies.
                if (m_TimeLabelObj.activeSelf)
                {
                    m_textShow = false;
                    NGUITools.SetActive(m_TimeLabelObj, false);
                }
            }
            else
            {
                // The remaining time is stored every batch while Idle, without calling SaveData
                // here.
                m_gameManager.userSaveData.SetPetTimeData(m_petIdx, (int)m_productTime);
            }
        }

        else
        {
            // For pet 1 with full storage, DoHarvest returns early without leaving HarvestWait, so
            // the harvest is retried every batch.
            m_harvestWaitTime -= m_deltaTime;
            if (m_harvestWaitTime < 0)
            {
                DoHarvest();
            }
        }

        if(m_textShow)
        {
            m_textTime -= m_deltaTime;

            StringBuilder builder = new StringBuilder();
            int petLevel = m_gameManager.userSaveData.GetPetLevel(m_petIdx);
            // The time shows as minutes and seconds of m_productTime. For example, 125 seconds
            // shows as 02:05.
            builder.AppendFormat("Lv.{0} {1} ({2:00}:{3:00})\n", m_gameManager.userSaveData.GetPetLevel(m_petIdx), LocalTable.text(PetListTable.petName(m_petIdx)), ((int)m_productTime / 60), ((int)m_productTime % 60));

            int gainNumber = PetUpgradeTable.valueX(m_petIdx, petLevel); // 펫 데이터별 획득 수량 
            if (m_petIdx == 4)
            {
                int increaseLv = Singleton<GameManager>.instance.userSaveData.GetGoldIncrease();
                float increaseValue = GoldIncreaseTable.increase(increaseLv);
                gainNumber = (int)(gainNumber * increaseValue);
            }
            // The localized PET{n}_INFO2 string is used as a format: {0} is the gain and {1} is
            // the table cycle length in minutes.
            string text = LocalTable.text(string.Format("PET{0}_INFO2", m_petIdx));
            builder.AppendFormat(text, gainNumber, PetUpgradeTable.valueY(m_petIdx, petLevel));

            m_TimeLabel.text = builder.ToString();
            if (m_textTime < 0)
            {
                m_textShow = false;
                NGUITools.SetActive(m_TimeLabelObj, false);
            }
        }
        // Zeroing here makes each batch use exactly the time summed since the previous one.
        m_deltaTime = 0;
    }

    /// <summary>
    /// Grants m_GainNumber of the pet's resource and spawns the gain effect at a per-pet offset. It
    /// then restarts the cycle, hides the balloon, saves and returns to Idle.
    /// </summary>
    private void DoHarvest()
    {
        switch(m_petIdx)
        {
            case 1:
                // When storage is full, pet 1 returns before anything changes, so the state, timer
                // and balloon stay as they were.
                if (m_gameManager.GetStorageRemainingSpace() <= 0)
                {
                    return;
                }
                m_gameManager.AddMaterialsNumber(1, m_GainNumber);

                GameObject gainObj1 = NGUITools.AddChild(gameObject, m_gainPrefab);
                GameObject gainChildObj1 = gainObj1.transform.GetChild(0).gameObject;
                RouletteEffect effect1 = gainChildObj1.GetComponent<RouletteEffect>();
                gainObj1.transform.localPosition = new Vector3(0, 60);
                gainObj1.transform.localScale = new Vector3(0.8f, 0.8f);
                effect1.SetGain(4, m_GainNumber);
                break;

            case 2:
                m_gameManager.ChangeUserDiamond(m_GainNumber);

                GameObject gainObj2 = NGUITools.AddChild(gameObject, m_gainPrefab);
                GameObject gainChildObj2 = gainObj2.transform.GetChild(0).gameObject;
                RouletteEffect effect2 = gainChildObj2.GetComponent<RouletteEffect>();
                gainObj2.transform.localPosition = new Vector3(20, 50);
                gainObj2.transform.localScale = new Vector3(0.8f, 0.8f);
                effect2.SetGain(2, m_GainNumber);
                break;

            case 3:
                m_gameManager.ChangeUserBlackPearl(m_GainNumber);

                GameObject gainObj3 = NGUITools.AddChild(gameObject, m_gainPrefab);
                GameObject gainChildObj3 = gainObj3.transform.GetChild(0).gameObject;
                RouletteEffect effect3 = gainChildObj3.GetComponent<RouletteEffect>();
                gainObj3.transform.localPosition = new Vector3(0, 80);
                gainObj3.transform.localScale = new Vector3(0.8f, 0.8f);
                effect3.SetGain(3, m_GainNumber);
                break;

            case 4:
                m_gameManager.ChangeUserGold(m_GainNumber);

                GameObject gainObj4 = NGUITools.AddChild(gameObject, m_gainPrefab);
                GameObject gainChildObj4 = gainObj4.transform.GetChild(0).gameObject;
                RouletteEffect effect4 = gainChildObj4.GetComponent<RouletteEffect>();
                gainObj4.transform.localPosition = new Vector3(-60, -20);
                gainObj4.transform.localScale = new Vector3(0.8f, 0.8f);
                effect4.SetGain(1, m_GainNumber);
                break;
        }

        if (!m_gameManager.m_sfxOff)
        {
            // The same PET_{n}_1 sound is played by onFishBtn when it opens the info label.
            Singleton<SoundManager>.instance.PlaySFX(string.Format("PET_{0}_1", m_petIdx));
        }

        int petLevel = m_gameManager.userSaveData.GetPetLevel(m_petIdx);
        // The cycle restarts at the full table length for the current level, so any time below
        // zero is discarded.
        m_productTime = PetUpgradeTable.valueY(m_petIdx, petLevel) * 60; // (분)

        m_gameManager.userSaveData.SetPetTimeData(m_petIdx, (int)m_productTime);

        NGUITools.SetActive(m_FishBtnCenter, false);
        m_gameManager.SaveStorageData();
        m_gameManager.userSaveData.SaveData();
        // The state goes back to Idle only after saving, and FixedUpdate resumes counting on its
        // next batch.
        m_State = State.Idle;
    }

    public void onFishBtn()
    {
        // In HarvestWait a tap collects at once. For pet 1 with full storage it plays the
        // storage-full sound and shows tip 46 instead.
        if (m_State == State.HarvestWait)
        {
            if(m_petIdx == 1)
            {
                if(m_gameManager.GetStorageRemainingSpace() <= 0)
                {
                    if (!m_gameManager.m_sfxOff)
                    {
                        Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
                    }
                    Singleton<GameTip>.instance.TipSetup(46);
                    return;
                }
            }
            DoHarvest();
        }

        else
        {
            // While Idle, the info label opens for 5 seconds unless it is already visible.
            if(!m_TimeLabelObj.activeSelf)
            {
                if (!m_gameManager.m_sfxOff)
                {
                    Singleton<SoundManager>.instance.PlaySFX(string.Format("PET_{0}_1", m_petIdx));
                }
                m_textShow = true;
                m_textTime = 5f;
                m_timeAlpha.enabled = true;
                // The alpha tween is re-enabled and rewound so it plays from its start each time
                // the label opens.
                m_timeAlpha.ResetToBeginning();
                NGUITools.SetActive(m_TimeLabelObj, true);
            }
        }
    }

    /// <summary>
    /// Calls the game manager's pet shop action and then destroys this pet object.
    /// </summary>
    public void onExperienceBtn()
    {
        Debug.Log("onExperienceBtn");
        m_gameManager = Singleton<GameManager>.instance;
        m_gameManager.PetShopBtn();
        Destroy(gameObject);
    }
}
