using UnityEngine;

/// <summary>
/// Shop page 4: potions.
/// </summary>
public class StoreB4Root : MonoBehaviour
{
	public void Init()
	{
	}

	public void AdsFinish()
	{
	}
}
