using UnityEngine;

/// <summary>
/// Captain page: one row per captain ability (1 to 11).
/// </summary>
public class CaptainPage : MonoBehaviour
{
	public void UpdateCell(int abilityIdx)
	{
	}

	public void UpdateCellIcon(int abilityIdx)
	{
	}
}
