using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page 1: the packages, stocks after the last diamond pack (NDIAMONDMAX) up to the last row
/// of the stock table, one StoreB1Cell each.
/// </summary>
public class StoreB1Root : MonoBehaviour
{
	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_packageCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;

	List<StoreB1Cell>	m_cellList = new List<StoreB1Cell>();

	/// <summary>
	/// Builds the rows on the first call; later calls refresh which packages were bought.
	/// </summary>
	public void Init()
	{
		if (m_cellList.Count == 0)
		{
			for (int stockIdx = (int)StockTable.Key.NDIAMONDMAX + 1; StockTable.key(stockIdx) != null; stockIdx++)
			{
				GameObject cellObj = NGUITools.AddChild(m_scrollViewGrid, m_packageCellPrefab);
				StoreB1Cell cell = cellObj.GetComponent<StoreB1Cell>();
				cell.Create(m_storeRoot, stockIdx);
				m_cellList.Add(cell);
			}
			m_scrollViewGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		foreach (StoreB1Cell cell in m_cellList)
		{
			cell.UpdateCell();
		}
	}
}
