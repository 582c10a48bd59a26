using UnityEngine;

/// <summary>
/// Daily reward, claimed once a day.
/// </summary>
public class DailyRewardPopup : MonoBehaviour
{
	public void Open()
	{
	}

	public void Close()
	{
	}
}
