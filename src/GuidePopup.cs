using UnityEngine;

/// <summary>
/// Game guide popup.
/// </summary>
public class GuidePopup : MonoBehaviour
{
	public void Close()
	{
	}
}
