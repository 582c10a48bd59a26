/*
 * Builds the gold pack cells on the first Init, one per index from 1 until
 * StockGoldTable.buyDiamond is no longer above 0, and on every Init refreshes each cell's gold
 * amount.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page 5: the gold packs of the gold stock table, bought with diamonds.
/// </summary>
public class StoreB5Root : MonoBehaviour
{
	[SerializeField] StoreRoot	m_storeRoot;
	[SerializeField] GameObject	m_goldCellPrefab;
	[SerializeField] GameObject	m_scrollViewGrid;

	List<StoreB5Cell>	m_cellList = new List<StoreB5Cell>();

	public void Init()
	{
		if (m_cellList.Count == 0)
		{
			// Index 0 is never shown, and the first index without a positive price ends the list.
			for (int goldIdx = 1; StockGoldTable.buyDiamond(goldIdx) > 0; goldIdx++)
			{
				GameObject cellObj = NGUITools.AddChild(m_scrollViewGrid, m_goldCellPrefab);
				StoreB5Cell cell = cellObj.GetComponent<StoreB5Cell>();
				cell.Create(m_storeRoot, goldIdx);
				m_cellList.Add(cell);
			}
			m_scrollViewGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		foreach (StoreB5Cell cell in m_cellList)
		{
			cell.UpdateCell();
		}
	}
}
