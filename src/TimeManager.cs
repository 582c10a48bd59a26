using System;
using UnityEngine;

/// <summary>
/// The game's clock: this machine's UTC time in milliseconds since the Unix epoch, always valid.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public long GetOnlineTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	/// <summary>
	/// True when GetOnlineTime can be trusted; the local clock always can.
	/// </summary>
	public bool GetTimeState()
	{
		return true;
	}
}
