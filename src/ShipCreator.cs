using UnityEngine;

/// <summary>
/// Instantiates ship prefabs. The scene sets m_ShipPrefabList; like PetCreator's list it is indexed
/// by the prefab number directly (ShipTable.prefabsIdx, 1 up), so slot 0 is unused.
/// </summary>
public class ShipCreator : Singleton<ShipCreator>
{
	public GameObject[] m_ShipPrefabList;

	public GameObject CreateShip(GameObject root, int prefabIdx)
	{
		GameObject ship = NGUITools.AddChild(root, m_ShipPrefabList[prefabIdx]);

		return ship;
	}
}
