using UnityEngine;

/// <summary>
/// Instantiates ship prefabs.
/// </summary>
public class ShipCreator : Singleton<ShipCreator>
{
	public GameObject CreateShip(GameObject root, int prefabIdx)
	{
		return null;
	}
}
