using UnityEngine;

/// <summary>
/// Game guide popup, opened from the settings popup (PopupMenu.OnGuideBtn).
/// </summary>
public class GuidePopup : MonoBehaviour
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_textLabel;

	void Start()
	{
		m_titleLabel.text = LocalTable.text("BT_GUIDE_TEXT");
		m_textLabel.text = LocalTable.text("UI_GUIDE_DESC").Replace("\\n", "\n");
	}

	public void Close()
	{
		SoundManager.PlayButtonClickSound();

		if (gameObject.activeSelf)
			NGUITools.SetActive(gameObject, false);
	}
}
