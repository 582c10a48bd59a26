using UnityEngine;

/// <summary>
/// Asks the player for a store review.
/// </summary>
public class ReviewPopup : MonoBehaviour
{
	public void Open()
	{
	}

	public void cancelBtn()
	{
	}
}
