using UnityEngine;

/// <summary>
/// One diamond pack of shop page 6.
/// </summary>
public class StoreB6Cell : MonoBehaviour
{
	public void SetStock(int stockIdx)
	{
	}
}
