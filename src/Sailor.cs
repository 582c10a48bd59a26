using UnityEngine;

/// <summary>
/// Captain or sailor on the ship: catches fish and gathers materials.
/// </summary>
public class Sailor : MonoBehaviour
{
	public void SetSailorLevel(int sailorIdx, int level)
	{
	}

	public void InitLevels()
	{
	}

	public void SetGoldFish(int fishWeight)
	{
	}

	public void DolphinMode(bool on)
	{
	}
}
