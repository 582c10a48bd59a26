using UnityEngine;

/// <summary>
/// Seats of a ship prefab: captain and sailors, heroes, and the pet.
/// </summary>
public class ShipInfo : MonoBehaviour
{
	public GameObject[] BasicSeat = new GameObject[8];
	public GameObject[] BigSeat = new GameObject[5];
	public GameObject PetSeat;
}
