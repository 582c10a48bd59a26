using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gear page: one GoodsCell per item, 1 fishery, 2 storage, 3 fishnet and 4 bait.
/// </summary>
public class GoodsPage : MonoBehaviour
{
	private GameManager m_gameManager;
	public GameObject m_GoodsCellPrefab;
	[SerializeField] GameObject m_scrollViewGrid;
	UIGrid m_uiGrid;

	Dictionary<int, GoodsCell> m_goodsDic = new Dictionary<int, GoodsCell>();

	void Start()
	{
		m_gameManager = Singleton<GameManager>.instance;
		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();

		for (int i = 1; i < 5; i++)
		{
			GameObject go = NGUITools.AddChild(m_scrollViewGrid, m_GoodsCellPrefab);
			go.name = i.ToString();
			GoodsCell cell = go.GetComponent<GoodsCell>();
			cell.Create(i);
			m_goodsDic.Add(i, cell);
		}

		m_uiGrid.repositionNow = true;
		m_gameManager.CheckConfirmIcon(6);
	}

	/// <summary>
	/// Costs and materials held, refreshed when the page is shown.
	/// </summary>
	public void UpdateAllMat()
	{
		foreach (GoodsCell cell in m_goodsDic.Values)
		{
			cell.UpdateCellMat();
		}
	}

	/// <summary>
	/// The upgraded row, and the materials held on every row, since the upgrade spent some.
	/// </summary>
	public void UpdateCell(int itemIdx)
	{
		m_goodsDic[itemIdx].UpdateCell();
		UpdateAllMat();
	}

	/// <summary>
	/// True if any upgrade is affordable, evaluating every row so all icons get refreshed.
	/// </summary>
	public bool UpdateCellIcon()
	{
		bool anyAffordable = false;
		foreach (GoodsCell cell in m_goodsDic.Values)
		{
			if (cell.CellIconUpdate() == true)
			{
				anyAffordable = true;
			}
		}

		return anyAffordable;
	}
}
