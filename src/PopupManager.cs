/*
 * Handles one back request by acting on the first open screen found in a fixed order of checks,
 * then stopping. Nothing happens while either loading screen is visible, and a paused game is
 * resumed before anything else is considered. When no listed screen is open, the request toggles
 * the game-end popup: it is shown if hidden and closed if showing. The order of the checks decides
 * which screen a back press dismisses when several are open at once, so moving one changes
 * behaviour.
 */
using UnityEngine;

public class PopupManager : Singleton<PopupManager>
{
    [SerializeField] GameEndPopup m_gameEndPopup;
    [SerializeField] BuyAskPopup m_buyAskPopup;
    [SerializeField] QuestPopup m_questPopup;
    [SerializeField] GoldFishPopup m_goldFishPopup;
    [SerializeField] RebirthPopup m_rebirthPopup;
    [SerializeField] AchievementsPopup m_achievementsPopup;
    [SerializeField] DailyRewardPopup m_dailyRewardPopup;
    [SerializeField] StoreRoot m_storeRoot;
    [SerializeField] MsgPopup m_msgPopup;
    [SerializeField] ReviewPopup m_reviewPopup;

    [SerializeField] TutorialManager m_tutorial;

    [SerializeField] WorldMap m_worldMap;
    [SerializeField] ScenarioPage m_scenarioPage;
    [SerializeField] JailPage m_jailPage;
    [SerializeField] BattleUI m_battleUI;
    [SerializeField] PortInCenter m_portIn;
    [SerializeField] MiniGame m_miniGame;
    [SerializeField] ScenarioPopup m_scenarioPopup;
    [SerializeField] JailPopup m_jailPopup;
    [SerializeField] GameObject m_jailPopupRoot;
    [SerializeField] GameObject m_jailSellPopup;
    [SerializeField] GameObject m_jailBuyPopup;
    [SerializeField] GameObject m_miniGamePopup;
    [SerializeField] PopupMenu m_popupMenu;
    [SerializeField] MsgPopup m_msgPopup2;
    [SerializeField] Prologue m_proloure;
    [SerializeField] GuidePopup m_guidePopup;
    [SerializeField] GamePause m_gamePause;
    [SerializeField] GameObject m_gameLoading;
    [SerializeField] GameObject m_mainLoading;


    public void BackProcess()
    {
        Debug.Log("BackProcess()");
        // Both loading screens take back input and do nothing with it.
        if(m_mainLoading.activeSelf)
        {
            return;
        }
        if(m_gameLoading.activeSelf)
        {
            return;
        }
        // Pause takes priority: the game is resumed and nothing is closed.
        if(m_gamePause.gameObject.activeSelf)
        {
            m_gamePause.Play();
            return;
        }
        if (m_guidePopup.gameObject.activeSelf)
        {
            m_guidePopup.Close();
            return;
        }
        if(m_proloure.gameObject.activeSelf)
        {
            m_proloure.Close();
            return;
        }
        if (m_msgPopup2.gameObject.activeSelf)
        {
            m_msgPopup2.CloseBtn();
            return;
        }
        
        if (m_popupMenu.gameObject.activeSelf)
        {
            m_popupMenu.Close();
            return;
        }

        // The mini-game result popup is checked before the mini-game itself. With the mini-game
        // open, the first press opens the result popup and the second closes it.
        if(m_miniGamePopup.activeSelf)
        {
            m_miniGame.ResultPopupClose();
            return;
        }
        // Only the sell or buy sub-popup is closed here. If the jail popup root is open with
        // neither sub-popup showing, the checks continue below.
        if(m_jailPopupRoot.activeSelf)
        {
            if(m_jailSellPopup.activeSelf)
            {
                m_jailPopup.CloseSellPopupBtn();
                return;
            }
            else if (m_jailBuyPopup.activeSelf)
            {
                m_jailPopup.CloseBuyPopupBtn();
                return;
            }
        }
        if(m_scenarioPopup.gameObject.activeSelf)
        {
            m_scenarioPopup.CloseBtn();
            return;
        }
        if(m_miniGame.gameObject.activeSelf)
        {
            m_miniGame.ResultPopupOpen();
            return;
        }

        if (m_portIn.rootObject.activeSelf)
        {
            m_portIn.CloseBtn();
            return;
        }
        if(m_battleUI.gameObject.activeSelf)
        {
            m_battleUI.EscapeBtn();
            return;
        }
        // The jail page is tested through its m_bOpen flag rather than its active state.
        if(m_jailPage.m_bOpen)
        {
            m_jailPage.CloseBtn();
            return;
        }
        if (m_scenarioPage.gameObject.activeSelf)
        {
            m_scenarioPage.Close();
            return;
        }
        if (m_worldMap.gameObject.activeSelf)
        {
            m_worldMap.MapClose();
            return;
        }

        // While the tutorial is active, back only toggles the game-end popup and skips every popup
        // checked after this point.
        if(m_tutorial.gameObject.activeSelf)
        {
           if (m_gameEndPopup.gameObject.activeSelf)
           {              
               
                m_gameEndPopup.Close();
           }
           else
           {
               NGUITools.SetActive(m_gameEndPopup.gameObject, true);               
           }
            return;
        }
        if (m_reviewPopup.gameObject.activeSelf)
        {
            m_reviewPopup.cancelBtn();
            return;
        }
        if (m_msgPopup.gameObject.activeSelf)
        {
            m_msgPopup.CloseBtn();
            return;
        }
        if (m_storeRoot.gameObject.activeSelf)
        {
            m_storeRoot.ShopClose();
            return;
        }
        if (m_achievementsPopup.gameObject.activeSelf)
        {
            m_achievementsPopup.Close();
            return;
        }
        if (m_dailyRewardPopup.gameObject.activeSelf)
        {
            m_dailyRewardPopup.Close();
            return;
        }
        if (m_rebirthPopup.gameObject.activeSelf)
        {
            m_rebirthPopup.CloseBtn();
            return;
        }
        if (m_goldFishPopup.gameObject.activeSelf)
        {
            // The gold fish and quest popups are closed through QuestManager rather than directly.
            Singleton<QuestManager>.instance.GoldFishCloseBtn();
            return;
        }
        if (m_questPopup.gameObject.activeSelf)
        {
            Singleton<QuestManager>.instance.QuestCloseBtn();
            return;
        }
        if (m_buyAskPopup.gameObject.activeSelf)
        {
            m_buyAskPopup.Close();
            return;
        }
        // This is the fallback when nothing else is open, and it toggles the game-end popup.
        if (m_gameEndPopup.gameObject.activeSelf)
        {
            m_gameEndPopup.Close();
        }
        else
        {
            NGUITools.SetActive(m_gameEndPopup.gameObject, true);

        }
    }
}
