using UnityEngine;

/// <summary>
/// Shop page 5: gold packs.
/// </summary>
public class StoreB5Root : MonoBehaviour
{
	public void Init()
	{
	}
}
