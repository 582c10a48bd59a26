using UnityEngine;

/// <summary>
/// Pause screen shown when the game comes back to the foreground: the game stands still until
/// the player taps to play on (the screen's button calls GameManager.GamePauseOff, the back key
/// PopupManager.BackProcess).
/// </summary>
public class GamePause : MonoBehaviour
{
	[SerializeField] private UILabel m_msgLabel;

	public void Pause()
	{
		m_msgLabel.text = LocalTable.text("UI_PAUSE_TEXT").Replace("\\n", "\n");
		Time.timeScale = 0f;

		if (!gameObject.activeSelf)
			NGUITools.SetActive(gameObject, true);
	}

	public void Play()
	{
		SoundManager.PlayButtonClickSound();
		Time.timeScale = 1f;

		if (gameObject.activeSelf)
			NGUITools.SetActive(gameObject, false);
	}
}
