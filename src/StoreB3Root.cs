using UnityEngine;

/// <summary>
/// Shop page 3: pets.
/// </summary>
public class StoreB3Root : MonoBehaviour
{
	public void Init()
	{
	}
}
