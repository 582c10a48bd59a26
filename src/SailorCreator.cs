using UnityEngine;

/// <summary>
/// Instantiates captain (type 0) and sailor (type 1) prefabs into a seat. The scene sets
/// m_SailorPrefabList with the captain at 0 and the sailor at 1. A ui sailor is a preview for the
/// crew list and does not fish.
/// </summary>
public class SailorCreator : Singleton<SailorCreator>
{
	public GameObject[] m_SailorPrefabList;

	public GameObject CreateSailor(GameObject root, int type, int level, bool ui)
	{
		GameObject sailorObj = NGUITools.AddChild(root, m_SailorPrefabList[type]);

		Sailor sailor = sailorObj.GetComponent<Sailor>();
		sailor.Create(level, ui);

		return sailorObj;
	}
}
