using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Captain page: one CaptainCell per captain ability, 1 to 11.
/// </summary>
public class CaptainPage : MonoBehaviour
{
	private GameManager m_gameManager;
	public GameObject m_CaptainCellPrefab;
	[SerializeField] GameObject m_scrollViewGrid;
	UIGrid m_uiGrid;

	Dictionary<int, CaptainCell> m_captainDic = new Dictionary<int, CaptainCell>();

	void Start()
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();

		for (int i = 1; i < 12; i++)
		{
			GameObject go = NGUITools.AddChild(m_scrollViewGrid, m_CaptainCellPrefab);
			go.name = i.ToString();
			CaptainCell cell = go.GetComponent<CaptainCell>();
			cell.Create(i);
			m_captainDic.Add(i, cell);
		}

		m_uiGrid.repositionNow = true;
		m_gameManager.CheckConfirmIcon(3);
	}

	public void UpdateCell(int abilityIdx)
	{
		m_captainDic[abilityIdx].UpdateCell();
	}

	/// <summary>
	/// GameManager's Init asks for the icons in the frame it switches the page on, before Start has
	/// built the rows; Start asks again once they exist.
	/// </summary>
	public void UpdateCellIcon(int abilityIdx)
	{
		CaptainCell cell;
		if (m_captainDic.TryGetValue(abilityIdx, out cell))
		{
			cell.CellIconUpdate();
		}
	}
}
