/*
 * Runs the arrival panel shown when the ship reaches a port. Create fills it for one port, fades
 * the background in, and mutes effects. StartPortEvent enables the buttons and either opens the
 * history book on a first visit or may show an interstitial ad. CloseBtn plays the closing
 * animation and moves to the next port, and ClosePortEvent restores music and effects and hides
 * the root object.
 */
using UnityEngine;

public class PortInCenter : MonoBehaviour {
	private GameManager m_gameManager;
	public bool m_bStart = false;
	/// <summary>
	/// False until StartPortEvent runs, so the minigame and close buttons ignore presses before
	/// then.
	/// </summary>
	private bool m_bShowComplete = false;
	/// <summary>
	/// Blocks a second close while the closing sequence runs.
	/// </summary>
	private bool m_bCloseStart = false;
	[SerializeField]
	private Animator m_Animator;
	[SerializeField]
	private UILabel m_portLabel;
	[SerializeField]
	private UILabel m_portNameLabel;
	[SerializeField]
	private UILabel m_minigameLabel;
	[SerializeField]
	private UILabel m_minigameCountLabel;
	[SerializeField]
	private UILabel m_departLabel;
	[SerializeField]
	private UILabel m_departCountLabel;
	[SerializeField]
	private GameObject m_scenarioPopupObj;
	[SerializeField]
	private ScenarioPopup m_scenarioPopup;
	[SerializeField]
	private GameObject m_miniGamePopupObj;
	[SerializeField]
	private MiniGame m_miniGamePopup;
	[SerializeField]
	private TweenAlpha m_bgAlpha;

	private int m_portIdx;
	private int m_ticket;
	private int m_portVisitData;
	public GameObject rootObject;

	// Use this for initialization
	void Start () {
		m_portLabel.text = LocalTable.text("UI_PORT_DISC");
		m_minigameLabel.text = LocalTable.text("BT_MINIGAME1");
		m_departLabel.text = LocalTable.text("BT_SAIL");
		m_bStart = true;  // PortIn_center animation이 시작했는지
        m_bCloseStart = false;
	}

	public void Create (int portIdx, int ticket, int portVisitData) {
		m_gameManager = Singleton<GameManager>.instance;
		m_bShowComplete = false;
		m_portIdx = portIdx;
		m_ticket = ticket;
		m_portVisitData = portVisitData;

		m_portNameLabel.text = LocalTable.text(PortTable.portName(portIdx));
		UpdateMinigameCount();

		m_bgAlpha.from = 0;
		m_bgAlpha.to = 0.8f;
		m_bgAlpha.delay = 0;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();

		Singleton<SoundManager>.instance.StopBGM();
        Singleton<SoundManager>.instance.PlaySFX("PORT_ARRIVAL");
        m_gameManager.m_sfxOff = true;
        // An interstitial is only preloaded for players with purchasedMoney below 1000 and
        // userPlayTime above 3600000, while StartPortEvent shows one under the looser limit of
        // 50000.
        if(m_gameManager.userSaveData.purchasedMoney < 1000 && m_gameManager.userSaveData.userPlayTime > 3600000) {
            Singleton<CommonAdManager>.instance.PrepareLoadInterstitialAd();
        }
	}

	public void MiniGameBtn () {
		if(!m_bShowComplete) {
			return;
		}
		if(!m_miniGamePopupObj.activeSelf) {
            // The result of UseGameTicket is kept as the ticket count: zero or more opens the
            // minigame, and a negative value opens nothing and is shown as 0.
            m_ticket = m_gameManager.UseGameTicket();
            if(m_ticket >= 0) {
                NGUITools.SetActive(m_miniGamePopupObj, true);
                m_miniGamePopup.InitMiniGame();
            }
            if(m_ticket < 0) {
                m_ticket = 0;
            }
            UpdateMinigameCount();
        }
	}

    void UpdateMinigameCount() {
        string textForm = LocalTable.text("BT_MINIGAME2");
        m_minigameCountLabel.text = string.Format(textForm, m_ticket);
    }

	public void CloseBtn () {
        if(!m_bShowComplete) {
            return;
        }
        if(m_bCloseStart) {
            return;
        }
		m_Animator.Play("PortIn_center_end");
		m_gameManager.NextPort();

		// Reverses the opening fade, 0.8 down to 0, starting after a delay of 1.
		m_bgAlpha.from = 0.8f;
		m_bgAlpha.to = 0;
		m_bgAlpha.delay = 1;
		m_bgAlpha.enabled = true;
		m_bgAlpha.ResetToBeginning();
        m_bCloseStart = true;

        Singleton<SoundManager>.instance.PlaySFX("SAIL");
    }  
	
	public void StartPortEvent () {
		// 히스토리 북의 경우 항구가 처음 방문한 항구일 경우에만 띄워짐
		if(m_portVisitData == 0 && !m_gameManager.m_storyOff) {
			// The story option being off also skips the book, and an ad is only considered when
			// the book is not opened.
			if(!m_scenarioPopupObj.activeSelf) {
				Singleton<SoundManager>.instance.PlaySFX("BOOK");
				NGUITools.SetActive(m_scenarioPopupObj, true);
				m_scenarioPopup.Create(m_portIdx);
			}
        } else {
            if(m_gameManager.userSaveData.purchasedMoney < 50000 && m_gameManager.userSaveData.userPlayTime > 3600000) {
                Singleton<CommonAdManager>.instance.ShowInterstitialAdmob();
            }
        }
        m_bShowComplete = true;
        m_bCloseStart = false;
	}

	public void ClosePortEvent () {
		// 배경음악을 재생시키고, port_center창 비활성화
        Singleton<GameManager>.instance.PlayBGM();
        m_gameManager.m_sfxOff = false;

        if(rootObject.activeSelf) {
			NGUITools.SetActive(rootObject, false);  // port_center가 비활성화됨
        }
	}
}
