using UnityEngine;

/// <summary>
/// Shop page 2: heroes.
/// </summary>
public class StoreB2Root : MonoBehaviour
{
	public void Init()
	{
	}

	public void AdsFinish()
	{
	}
}
