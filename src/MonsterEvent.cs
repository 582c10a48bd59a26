using UnityEngine;

/// <summary>
/// Signals a monster of the current area from time to time.
/// </summary>
public class MonsterEvent : Singleton<MonsterEvent>
{
	public void InitEvent()
	{
	}
}
