using UnityEngine;

/// <summary>
/// Ship page: one ShipCell per ship level.
/// </summary>
public class ShipPage : MonoBehaviour
{
	public void ShipUseAllUpdate()
	{
	}
}
