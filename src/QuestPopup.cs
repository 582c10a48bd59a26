/*
 * Fills the quest popup's labels with localized text when it starts.
 */
using UnityEngine;

public class QuestPopup : MonoBehaviour {
    public UILabel m_questLabel;
    public UILabel m_quest2Label;
    public UISprite m_fishSprite;
    public UILabel m_fishLabel;
    public GameObject m_requestBtn;
    public UILabel m_requestBtnLabel;
    public GameObject m_reward2xBtn;
    public UILabel m_reward2xBtnLabel;
    public GameObject m_rewardBtn;
    public UILabel m_rewardBtnLabel;

    void Start () {
        string msg = LocalTable.text("UI_QUEST_INFO");
        // The table text holds a backslash followed by n, which is turned into a real line break.
        msg = msg.Replace("\\n", "\n");
        m_questLabel.text = msg;
        m_quest2Label.text = LocalTable.text("UI_QUEST_INFO2");

        m_requestBtnLabel.text = LocalTable.text("BT_CONFIRM");
        m_reward2xBtnLabel.text = LocalTable.text("BT_REWARD2");
        m_rewardBtnLabel.text = LocalTable.text("BT_GAIN");
    }

    public long m_2xTime;
}
