/*
 * Reusable message dialog: callers activate it and then pass raw text through SetText or a numeric
 * id through SetMsg, which looks up localized text. CloseBtn clears the label and hides the
 * dialog.
 */
using UnityEngine;

public class MsgPopup : MonoBehaviour {

    public static class Key
    {
        /// <summary>
        /// Only some ids have names here; SetMsg also handles the bare codes 5, 200–203 and 300.
        /// </summary>
        public const int NOTNODIA = 1, PURCHASESUCCEED = 2, PURCHASEFAILED = 3, PURCHASE_RECOVERY = 4, NOTTIME_AD = 100, FAILED_LOAD_AD = 101;
    }

    [SerializeField] UILabel m_textLabel;
    [SerializeField] UILabel m_okBtnLabel;

    void Start()
    {
        m_okBtnLabel.text = LocalTable.text("BT_CHECK");
    }

    public void SetText(string text)
    {
        m_textLabel.text = text;
    }

    public void SetMsg(int msg)
    {
        // An id with no case leaves whatever text the label already holds.
        switch (msg)
        {
            case Key.NOTNODIA:
                m_textLabel.text = LocalTable.text("UI_SHOP_DIA_NOTENOUGH");
                break;
            case Key.PURCHASESUCCEED:
                m_textLabel.text = LocalTable.text("UI_SHOP_PAYDESC1");
                break;
            case Key.PURCHASEFAILED:
                m_textLabel.text = LocalTable.text("UI_SHOP_PAYDESC2");
                break;
            case Key.PURCHASE_RECOVERY:
                m_textLabel.text = LocalTable.text("UI_SHOP_PAYDESC3");
                break;
            case 5:
                // This guide text contains literal backslash-n sequences, which are turned into
                // real line breaks before display.
                string text = LocalTable.text("UI_FEVER_GUIDE");
                text = text.Replace("\\n", "\n");
                m_textLabel.text = text;
                break;
            case Key.NOTTIME_AD:
                m_textLabel.text = LocalTable.text("UI_ADSKIP_DESC");
                break;
            case Key.FAILED_LOAD_AD:
                m_textLabel.text = LocalTable.text("UI_AD_NOTENOUGH");
                break;
            case 200:
                m_textLabel.text = LocalTable.text("UI_SAVE_INFO1");
                break;
            case 201:
                m_textLabel.text = LocalTable.text("UI_SAVE_INFO2");
                break;
            case 202:
                m_textLabel.text = LocalTable.text("UI_LOAD_INFO1");
                break;
            case 203:
                m_textLabel.text = LocalTable.text("UI_LOAD_INFO2");
                break;
            case 300:
                m_textLabel.text = LocalTable.text("NETWORK_ERROR");
                break;
        }
    }

    public void CloseBtn()
    {
        SoundManager.PlayButtonClickSound();
        // Clearing the text keeps an old message from showing if the dialog is reopened with an
        // unknown id.
        m_textLabel.text = string.Empty;
        if (gameObject.activeSelf)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
