using UnityEngine;

/// <summary>
/// Shop page 1: packages.
/// </summary>
public class StoreB1Root : MonoBehaviour
{
	public void Init()
	{
	}
}
