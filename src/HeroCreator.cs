using UnityEngine;

/// <summary>
/// Instantiates hero prefabs into a big seat; mode 1 owned, 2 trial.
/// </summary>
public class HeroCreator : Singleton<HeroCreator>
{
	public void CreateHero(GameObject root, int heroIdx, int mode)
	{
	}
}
