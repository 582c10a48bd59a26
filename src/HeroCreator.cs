using UnityEngine;

/// <summary>
/// Instantiates hero prefabs into a big seat; mode 1 owned, 2 trial. The scene sets
/// m_HeroPrefabList indexed by the hero number (1..5) directly, so slot 0 is unused.
/// </summary>
public class HeroCreator : Singleton<HeroCreator>
{
	public GameObject[] m_HeroPrefabList;

	public void CreateHero(GameObject root, int heroIdx, int mode)
	{
		GameObject heroObj = NGUITools.AddChild(root, m_HeroPrefabList[heroIdx]);

		BigHero hero = heroObj.GetComponent<BigHero>();
		hero.Create(mode == 2);
	}
}
