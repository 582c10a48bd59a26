/*
 * Builds one StoreB3Cell per pet on the first Init, counting pet indices up from 1, and refreshes
 * every row's level and price on each Init, the first included.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page 3: the pets of the pet list, bought and then upgraded with diamonds.
/// </summary>
public class StoreB3Root : MonoBehaviour
{
	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_petCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;

	List<StoreB3Cell>	m_cellList = new List<StoreB3Cell>();

	public void Init()
	{
		if (m_cellList.Count == 0)
		{
			// The first index whose pet name is null ends the list, so pets must be numbered
			// without gaps.
			for (int petIdx = 1; PetListTable.petName(petIdx) != null; petIdx++)
			{
				GameObject cellObj = NGUITools.AddChild(m_scrollViewGrid, m_petCellPrefab);
				StoreB3Cell cell = cellObj.GetComponent<StoreB3Cell>();
				cell.Create(m_storeRoot, petIdx);
				m_cellList.Add(cell);
			}
			// Lays out the new rows.
			m_scrollViewGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		foreach (StoreB3Cell cell in m_cellList)
		{
			cell.UpdateCell();
		}
	}
}
