using UnityEngine;

/// <summary>
/// Roulette wheel of the pub mini game.
/// </summary>
public class SpinnerDG : MonoBehaviour
{
	public void Spin()
	{
	}

	public void CancelSpin()
	{
	}
}
