// The buttons of the popups added with them (issue "Popups and settings"): the review popup's OK,
// the full-screen ad popup's close button and the tutorial's own Next button with its label.
//
// Tap paths: Game/UI/Popups/ReviewPopup/OkBtn, Game/UI/Popups/FullPopupAds/CloseBtn,
//            Game/UI/Popups/Tutorial/m_nextBtn (steps 0 and 10 only)
using UnityEngine;
using static SceneTools;

public partial class GameScene
{
	void BuildPopupButtons()
	{
		Button(reviewPopup.gameObject, "OkBtn", reviewPopup, "OkBtn");
		Button(fullPopupAds.gameObject, "CloseBtn", fullPopupAds, "CloseBtn");

		GameObject next = Button(tutorialManager.gameObject, "m_nextBtn", tutorialManager, "NextBtn");
		Set(tutorialManager, "m_nextBtn", next);
		Set(tutorialManager, "m_nextBtnLabel", Label(next, "m_nextBtnLabel", ""));
	}
}
