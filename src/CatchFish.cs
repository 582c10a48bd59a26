using UnityEngine;

/// <summary>
/// Pooled effect of a caught fish.
/// </summary>
public class CatchFish : MonoBehaviour
{
	public void FishSet(string spriteName)
	{
	}
}
