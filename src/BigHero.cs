using UnityEngine;

/// <summary>
/// Hero on a big seat; fishes like the captain. A trial hero has m_Experience set.
/// </summary>
public class BigHero : MonoBehaviour
{
	public bool m_Experience;

	public void InitLevels()
	{
	}

	public void DolphinMode(bool on)
	{
	}
}
