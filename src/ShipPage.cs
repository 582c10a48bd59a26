using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ship page: one ShipCell per ship level. The ship in use, the other owned ships on standby, the
/// next ship for sale and the ships above it locked.
/// </summary>
public class ShipPage : MonoBehaviour
{
	[SerializeField] UserSaveData userSaveData;

	public GameObject m_ShipCellPrefab;
	[SerializeField] GameObject m_scrollViewGrid;
	[SerializeField] UIScrollView m_uiScrollView;
	UIGrid m_uiGrid;

	Dictionary<int, ShipCell> m_shipDic = new Dictionary<int, ShipCell>();

	void Start()
	{
		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();

		// Ship levels run from 1 while the ship table has a row.
		for (int level = 1; ShipTable.key(level) != null; level++)
		{
			GameObject go = NGUITools.AddChild(m_scrollViewGrid, m_ShipCellPrefab);
			go.name = level.ToString();
			ShipCell cell = go.GetComponent<ShipCell>();
			cell.Create(level, GetShipUse(level));
			m_shipDic.Add(level, cell);
		}

		m_uiScrollView.ResetPosition();
		m_uiGrid.repositionNow = true;
	}

	/// <summary>
	/// GameManager switches the page off whenever another tab is shown, so the prices and
	/// materials held are brought up to date each time it comes back.
	/// </summary>
	void OnEnable()
	{
		ShipUseAllUpdate();
	}

	/// <summary>
	/// A ShipUseIndex value: GameManager sells only the ship after shipLevel.
	/// </summary>
	int GetShipUse(int level)
	{
		if (level == userSaveData.useShipLevel)
			return (int)ShipUseIndex.USE;
		if (level <= userSaveData.shipLevel)
			return (int)ShipUseIndex.STANBY;
		if (level == userSaveData.shipLevel + 1)
			return (int)ShipUseIndex.HAVE;
		return (int)ShipUseIndex.NO;
	}

	/// <summary>
	/// Prices first, as in ShipCell.Create: the state then hides the affordable icon on ships that
	/// are not for sale.
	/// </summary>
	public void ShipUseAllUpdate()
	{
		foreach (KeyValuePair<int, ShipCell> pair in m_shipDic)
		{
			pair.Value.UpdateCellMat();
			pair.Value.UpdateCell(GetShipUse(pair.Key));
		}
	}
}
