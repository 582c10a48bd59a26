using UnityEngine;

/// <summary>
/// Full-screen ad popup opened by GameManager.FullPopupAdsOpen; its close button hides it.
/// </summary>
public class FullPopupAds : MonoBehaviour
{
	public void CloseBtn()
	{
		SoundManager.PlayButtonClickSound();

		if (gameObject.activeSelf)
			NGUITools.SetActive(gameObject, false);
	}
}
