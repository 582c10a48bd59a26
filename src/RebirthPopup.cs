/*
 * Rebirth popup. OpenRebirth shows the rebirth buttons only from ship level 8 up and fills a table
 * of black pearl rewards. The normal button grants the reward for the current ship level, and the
 * super button, for 100 diamonds, grants three times that. Both check the rebirth achievement
 * before calling Rebirth and then play the camera effect. OpenRebirth has to run first because it
 * sets m_gameManager, which the buttons use.
 */
using UnityEngine;
using System;

public class RebirthPopup : MonoBehaviour {
    private GameManager m_gameManager;

    [SerializeField]
    GameObject   m_normalRebirthBtn;
    [SerializeField]
    UILabel      m_normalRebirthBtnLabel;
    [SerializeField]
    UILabel      m_normalRebirthBtnFreeLabel;
    [SerializeField]
    GameObject   m_superRebirthBtn;
    [SerializeField]
    UILabel      m_superRebirthBtnLabel;
    [SerializeField]
    UILabel      m_helpLabel;
    [SerializeField]
    UILabel      m_help2Label;
    [SerializeField]
    UILabel[]    m_rewardLabel;
    [SerializeField]
    CameraEffect m_cameraEffect;

    void Start () {
        m_normalRebirthBtnLabel.text = LocalTable.text("BT_REBIRTH1");
        m_normalRebirthBtnFreeLabel.text = LocalTable.text("BT_REBIRTH1_DESC");
        m_superRebirthBtnLabel.text = LocalTable.text("BT_REBIRTH2");

        string msg = LocalTable.text("UI_REBIRTH_GUIDE");
        msg = msg.Replace("\\n", "\n");

        m_helpLabel.text = msg;
        m_help2Label.text = LocalTable.text("UI_REBIRTH_INFO");
    }

    public void OpenRebirth () {
        m_gameManager = Singleton<GameManager>.instance;

        // Below level 8 the buttons are hidden and the second help label is shown instead.
        if(m_gameManager.userSaveData.shipLevel >= 8) {
        
            if(!m_normalRebirthBtn.activeSelf) {
                NGUITools.SetActive(m_normalRebirthBtn, true);
            }
            if(!m_superRebirthBtn.activeSelf) {
                NGUITools.SetActive(m_superRebirthBtn, true);
            }
            
            if(m_help2Label.gameObject.activeSelf) {
                NGUITools.SetActive(m_help2Label.gameObject, false);
            }
        } else {
            
            if(m_normalRebirthBtn.activeSelf) {
                NGUITools.SetActive(m_normalRebirthBtn, false);
            }
            if(m_superRebirthBtn.activeSelf) {
                NGUITools.SetActive(m_superRebirthBtn, false);
            }
            
            if(!m_help2Label.gameObject.activeSelf) {
                NGUITools.SetActive(m_help2Label.gameObject, true);
            }
        }
        
        int level = m_gameManager.userSaveData.GetCaptainLevel(Define.CaptainType.BlackPearl);
        // rate is a percentage bonus taken from the BlackPearl captain's level.
        int rate  = CaptainUpgradeTable.valueX(Define.CaptainType.BlackPearl, level);
        
        // Labels 0 to 7 show rewards for ship levels 8 to 15 and mark the player's current level
        // in yellow. Labels 8 to 15 show levels 16 to 30 in steps of 2.
        for(int i = 0; i < 16; i++) {
            if(i < 8) {
                int seaBlackPearl = ShipTable.sellBlackPearl(i + 8);
                // The bonus is truncated to an int: a base of 1000 with rate 25 gives 1000 + 250 =
                // 1250. The ##,# format groups thousands, giving 1,250, and renders 0 as empty
                // text.
                seaBlackPearl += (int)(seaBlackPearl / 100.0f * rate);
                m_rewardLabel[i].text = String.Format("{0:##,#}", seaBlackPearl);
                if(m_gameManager.userSaveData.shipLevel == i + 8) {
                    m_rewardLabel[i].color = Color.yellow;
                } else {
                    m_rewardLabel[i].color = Color.white;
                }
            } else {
                int shipLv = 0;
                switch(i) {
                    case 8: shipLv = 16; break;
                    case 9: shipLv = 18; break;
                    case 10: shipLv = 20; break;
                    case 11: shipLv = 22; break;
                    case 12: shipLv = 24; break;
                    case 13: shipLv = 26; break;
                    case 14: shipLv = 28; break;
                    case 15: shipLv = 30; break;
                }
                int bossBlackPearl = ShipTable.sellBlackPearl(shipLv);
                bossBlackPearl += (int)(bossBlackPearl / 100.0f * rate);
                m_rewardLabel[i].text = String.Format("{0:##,#}", bossBlackPearl);
            }
        }
    }

    public void NormalRebirthBtn() {
        if(m_gameManager.userSaveData.shipLevel >= 8) {

            NGUITools.SetActive(gameObject, false);

            int level = m_gameManager.userSaveData.GetCaptainLevel(Define.CaptainType.BlackPearl);
            int rate = CaptainUpgradeTable.valueX(Define.CaptainType.BlackPearl, level);
            int blackPearl = ShipTable.sellBlackPearl(m_gameManager.userSaveData.shipLevel);
            blackPearl += (int)(blackPearl / 100.0f * rate);
            m_gameManager.userSaveData.blackPearl += blackPearl;
            // Runs before Rebirth(), and adds one to record_rebirthCount itself so this rebirth is
            // counted.
            RebirthAchievementsCheck();
            m_gameManager.userSaveData.Rebirth();

            m_cameraEffect.enabled = true;
            m_cameraEffect.StartEffect();
            Singleton<SoundManager>.instance.StopBGM();
            Singleton<SoundManager>.instance.PlaySFX("REBIRH");
        }
    }

    public void SuperRebirthBtn() {
        if(m_gameManager.userSaveData.shipLevel >= 8) {
            // Without 100 diamonds, only a warning sound plays and nothing is spent.
            if(m_gameManager.userSaveData.diamond >= 100) {

                NGUITools.SetActive(gameObject, false);

                // Read before Rebirth() runs, so the funnel reports the level at which the rebirth
                // was made.
                int shipLevel = m_gameManager.userSaveData.shipLevel;

                int level = m_gameManager.userSaveData.GetCaptainLevel(Define.CaptainType.BlackPearl);
                int rate = CaptainUpgradeTable.valueX(Define.CaptainType.BlackPearl, level);
                int blackPearl = ShipTable.sellBlackPearl(m_gameManager.userSaveData.shipLevel);
                blackPearl += (int)(blackPearl / 100.0f * rate);
                m_gameManager.userSaveData.diamond -= 100;
                // Three times the normal reward, with the captain bonus already included.
                m_gameManager.userSaveData.blackPearl += (blackPearl * 3);
                RebirthAchievementsCheck();
                m_gameManager.userSaveData.Rebirth();

                m_cameraEffect.enabled = true;
                m_cameraEffect.StartEffect();
                // Reported after Rebirth(), so it uses the count as it stands then.
                string funnelName = string.Format("rebirth_count_{0}", m_gameManager.userSaveData.record_rebirthCount);
                Singleton<IGAWorksManager>.instance.Retention(funnelName);
                string funnelName2 = string.Format("rebirth_ship_level_{0}", shipLevel);
                Singleton<IGAWorksManager>.instance.Retention(funnelName2);
                Singleton<SoundManager>.instance.StopBGM();
                Singleton<SoundManager>.instance.PlaySFX("REBIRH");
            } else {
                Singleton<SoundManager>.instance.PlaySFX("STORAGE_FULL");
            }
        }
    }

    /// <summary>
    /// Achievement tiers run from 0 to 2, and the goal for the next tier sits at REBIRTH plus the
    /// current tier. For example, at tier 0 with 4 past rebirths and a goal of 5, 4 + 1 meets it,
    /// the tier becomes 1, and the achievement at REBIRTH + 0 is unlocked. The tier rises even when
    /// not connected; only the unlock is skipped.
    /// </summary>
    private void RebirthAchievementsCheck () {
        if(m_gameManager.userSaveData.feat_rebirthLevel < 3) {
            if(m_gameManager.userSaveData.record_rebirthCount + 1 >= AchievementsTable.goal(m_gameManager.userSaveData.feat_rebirthLevel + Define.AchievementsType.REBIRTH)) {
                m_gameManager.userSaveData.feat_rebirthLevel++;
                if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
                    SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(AchievementsTable.googleID(m_gameManager.userSaveData.feat_rebirthLevel + Define.AchievementsType.REBIRTH - 1));
                }
            }
        }
    }

    public void CloseBtn() {
        SoundManager.PlayButtonClickSound();
        NGUITools.SetActive(gameObject, false);
    }
}
