using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Signals a monster of the current sea area from time to time while the ship is at sea: the
/// alert (GameManager.MonsterEventSignal) with the looping MONSTER_ALERT sound, which GameManager
/// stops when the alert ends or is tapped.
/// </summary>
public class MonsterEvent : Singleton<MonsterEvent>
{
	[SerializeField] private float m_minInterval = 60f;
	[SerializeField] private float m_maxInterval = 180f;

	private MapUI m_mapUI;
	private float m_eventTime;
	private bool m_bInit = false;

	public void InitEvent()
	{
		m_mapUI = FindObjectOfType<MapUI>();
		m_eventTime = Random.Range(m_minInterval, m_maxInterval);
		m_bInit = true;
	}

	void Update()
	{
		if (!m_bInit)
			return;

		m_eventTime -= Time.deltaTime;
		if (m_eventTime > 0)
			return;

		m_eventTime = Random.Range(m_minInterval, m_maxInterval);

		// No monster in port or while a battle is on (an active BattleUI).
		if (m_mapUI.m_portArrival || FindObjectOfType<BattleUI>() != null)
			return;

		Singleton<GameManager>.instance.MonsterEventSignal(RandomMonster(m_mapUI.targetPortIdx));
		Singleton<SoundManager>.instance.PlayLoopSFX("MONSTER_ALERT");
	}

	/// <summary>
	/// A random monster of the area the ship sails in: ports 1-10 are area 1, ..., 41-51 area 5.
	/// </summary>
	private int RandomMonster(int targetPort)
	{
		int area = Mathf.Min((targetPort - 1) / 10 + 1, 5);

		List<int> monsters = new List<int>();
		for (int idx = 1; MonsterTable.name(idx) != null; ++idx)
		{
			if (MonsterTable.area(idx) == area)
				monsters.Add(idx);
		}

		return monsters[Random.Range(0, monsters.Count)];
	}
}
