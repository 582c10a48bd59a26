/*
 * Builds the sailor list: one SailorCell per owned sailor keyed 1 to sailorCount, plus a hire cell
 * for the next sailor while fewer than 7 are owned. The dictionary keys stay contiguous from 1,
 * and ResetSailor, SailorAllUpdate and UpdateCellIcon depend on this when they index it with 1 to
 * Count. BuySailor and UpgradeSailor take a sailor index and refresh a single row.
 */
using UnityEngine;
using System.Collections.Generic;

public class SailorPage : MonoBehaviour
{
	[SerializeField] UserSaveData userSaveData;
	
	private GameManager m_gameManager;
	public GameObject m_SailorCellPrefab;
	[SerializeField] GameObject m_scrollViewGrid;
	[SerializeField] UIScrollView m_uiScrollView;
	UIGrid m_uiGrid;
	
	Dictionary<int, SailorCell> m_sailorDic = new Dictionary<int, SailorCell>();

	void Start()
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();
		InitSailor();
		m_gameManager.CheckConfirmIcon(ConfirmIndex.PORT);
	}
	
	void InitSailor()
	{
		for (int i = 1; i < userSaveData.sailorCount + 1; i++)
		{
			GameObject go = NGUITools.AddChild (m_scrollViewGrid, m_SailorCellPrefab);
			go.name = i.ToString();
			SailorCell cell = go.GetComponent<SailorCell>();
			cell.Create(i, userSaveData.GetSailorLevel(i), true);
			m_sailorDic.Add(i, cell);
		}
		// Example: with 3 sailors, cells 1 to 3 are owned and cell 4 is created at level 0 as the
		// hire row, named "0".
		if (userSaveData.sailorCount < 7)
		{
			GameObject go = NGUITools.AddChild (m_scrollViewGrid, m_SailorCellPrefab);
			go.name = "0";
			SailorCell cell = go.GetComponent<SailorCell>();
			cell.Create(userSaveData.sailorCount + 1, 0, false);
			m_sailorDic.Add(userSaveData.sailorCount + 1, cell);
		}
		
		m_uiScrollView.ResetPosition();
		m_uiGrid.repositionNow = true;
	}
	
	public void ResetSailor()
	{
		for (int i = 1; i < m_sailorDic.Count + 1; i++)
		{
			SailorCell cell = m_sailorDic[i];
			cell.DeleteCell();
		}
		
		m_sailorDic.Clear();
		
		InitSailor();
	}
	
	
	public void BuySailor(int idx)
	{
		if (m_sailorDic.ContainsKey(idx) == true)
		{
			SailorCell cell = m_sailorDic[idx];
			cell.gameObject.name = idx.ToString();
			cell.UpdateCell(userSaveData.GetSailorLevel(idx));
			
			// The bought cell becomes owned; unless it was the seventh, a new hire cell for the
			// following index is added, which keeps the keys contiguous.
			if (idx < 7)
			{
				int sailorIdx = idx + 1;
				GameObject go = NGUITools.AddChild (m_scrollViewGrid, m_SailorCellPrefab);
				go.name = "0";
				SailorCell sailorCell = go.GetComponent<SailorCell>();
				sailorCell.Create(sailorIdx, 0, false);
				m_sailorDic.Add(sailorIdx, sailorCell);
			}
			
			m_uiScrollView.ResetPosition();
			m_uiGrid.repositionNow = true;
		}
	}
	
	public void SailorAllUpdate()
	{
		for (int i = 1; i < m_sailorDic.Count + 1; i++)
		{
			SailorCell cell = m_sailorDic[i];
			cell.UpdateCell(userSaveData.GetSailorLevel(i));
		}
	}
	
	public void UpgradeSailor(int idx)
	{
		if (m_sailorDic.ContainsKey(idx) == true)
		{
			SailorCell cell = m_sailorDic[idx];
			cell.UpdateCell(userSaveData.GetSailorLevel(idx));
		}
	}
	
	/// <summary>
	/// Every cell is still called after the first true result, so all icons are refreshed and not
	/// only those up to the first affordable one.
	/// </summary>
	public bool UpdateCellIcon()
	{
		bool anyAffordable = false;
		for (int i = 1; i < m_sailorDic.Count + 1; i++)
		{
			SailorCell cell = m_sailorDic[i];
			if (cell.CellIconUpdate() == true)
			{
				anyAffordable = true;
			}
		}

		return anyAffordable;
	}
}
