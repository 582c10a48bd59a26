using UnityEngine;

/// <summary>
/// Shows a gain: 1 gold, 2 diamonds, 3 black pearls, 4 materials.
/// </summary>
public class RouletteEffect : MonoBehaviour
{
	public void SetGain(int gainType, int amount)
	{
	}
}
