using UnityEngine;

/// <summary>
/// Shows a gold gain.
/// </summary>
public class GoldGainEffect : MonoBehaviour
{
	public void SetGold(long gold)
	{
	}
}
