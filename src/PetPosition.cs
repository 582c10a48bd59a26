/*
 * Holds an array of seat objects, four by default, for pets.
 */
using UnityEngine;

public class PetPosition : MonoBehaviour
{
    public GameObject[] PetSeat = new GameObject[4];
}
