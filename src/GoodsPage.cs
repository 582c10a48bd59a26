using UnityEngine;

/// <summary>
/// Gear page: fishery, storage, fishnet and bait upgrades (items 1 to 4).
/// </summary>
public class GoodsPage : MonoBehaviour
{
	public void UpdateAllMat()
	{
	}

	public void UpdateCell(int itemIdx)
	{
	}

	/// <summary>
	/// True when some upgrade can be afforded.
	/// </summary>
	public bool UpdateCellIcon()
	{
		return false;
	}
}
