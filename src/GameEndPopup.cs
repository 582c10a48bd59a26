/*
 * Quit confirmation popup. OK ends the analytics session, saves the storage and user data, and
 * then quits. Cancel only hides the popup.
 */
using UnityEngine;

public class GameEndPopup : MonoBehaviour {

	[SerializeField]
	UILabel		m_titleLabel;
	[SerializeField]
	UILabel		m_okBtnLabel;
	[SerializeField]
	UILabel		m_cancelBtnLabel;

	void Start () {
		m_titleLabel.text = LocalTable.text("UI_END_DESC");
		m_okBtnLabel.text = LocalTable.text("BT_CHECK");
		m_cancelBtnLabel.text = LocalTable.text("BT_CANCEL");
	}

	public void	OkBtn() {
		SoundManager.PlayButtonClickSound();

		Singleton<IGAWorksManager>.instance.EndSession();

		Singleton<GameManager>.instance.SaveStorageData();
		Singleton<GameManager>.instance.userSaveData.SaveData();

		// Saving happens before Application.Quit so the data is written before the application
		// closes.
		Application.Quit();
	}

	public void	Close() {
		SoundManager.PlayButtonClickSound();

		if (this.gameObject.activeSelf) {
			NGUITools.SetActive(this.gameObject, false);
		}
	}
}
