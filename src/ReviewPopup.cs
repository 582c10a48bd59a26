using UnityEngine;

/// <summary>
/// Asks the player for a store review. OK opens the store page and stops the popup coming back
/// (userSaveData.reviewOk); cancel only closes it, so it is asked again at the next ship level
/// that opens it.
/// </summary>
public class ReviewPopup : MonoBehaviour
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_descLabel;
	[SerializeField] private UILabel m_okBtnLabel;
	[SerializeField] private UILabel m_cancelBtnLabel;
	[SerializeField] private string m_storeUrl = "market://details?id=YOUR_PACKAGE_NAME";

	public void Open()
	{
		m_titleLabel.text = LocalTable.text("UI_REVIEW_TITLE");
		m_descLabel.text = LocalTable.text("UI_REVIEW_DESC").Replace("\\n", "\n");
		m_okBtnLabel.text = LocalTable.text("BT_REVIEW_OK");
		m_cancelBtnLabel.text = LocalTable.text("BT_CANCEL");
	}

	public void OkBtn()
	{
		SoundManager.PlayButtonClickSound();

		UserSaveData userSaveData = Singleton<GameManager>.instance.userSaveData;
		userSaveData.reviewOk = true;
		userSaveData.SaveData();

		Application.OpenURL(m_storeUrl);

		if (gameObject.activeSelf)
			NGUITools.SetActive(gameObject, false);
	}

	public void cancelBtn()
	{
		SoundManager.PlayButtonClickSound();

		if (gameObject.activeSelf)
			NGUITools.SetActive(gameObject, false);
	}
}
