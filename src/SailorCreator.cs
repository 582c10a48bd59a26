using UnityEngine;

/// <summary>
/// Instantiates captain (type 0) and sailor (type 1) prefabs into a seat.
/// </summary>
public class SailorCreator : Singleton<SailorCreator>
{
	public GameObject CreateSailor(GameObject root, int type, int level, bool ui)
	{
		return null;
	}
}
