using UnityEngine;

/// <summary>
/// Jail popups: sell a monster for gold, buy one more cell for diamonds.
/// </summary>
public class JailPopup : MonoBehaviour
{
	public void CloseSellPopupBtn()
	{
	}

	public void CloseBuyPopupBtn()
	{
	}
}
