using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Materials page: one MaterialsCell per material 1 to 15 with its count, sale and exchange
/// buttons.
/// </summary>
public class MaterialsPage : MonoBehaviour {

	public GameObject	m_materialsCellPrefab;

	Dictionary< int, MaterialsCell>	m_materialsDic = new Dictionary<int, MaterialsCell>();

	[SerializeField]
	GameObject	m_scrollViewGrid;
	UIGrid		m_uiGrid;

	/// <summary>
	/// Set once the cells exist; GameManager then refreshes the counts and clears it.
	/// </summary>
	public bool	m_bStart;

	void Start () {

		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();

		// GameManager keeps materials 1 to 15.
		for (int matIdx=1; matIdx<16 ;matIdx++) {

			GameObject	cellObj = NGUITools.AddChild(m_scrollViewGrid, m_materialsCellPrefab);
			cellObj.name = matIdx.ToString();

			MaterialsCell	materialsCell = cellObj.GetComponent<MaterialsCell>();
			materialsCell.Create( matIdx );
			m_materialsDic.Add(matIdx, materialsCell);
		}

		m_uiGrid.repositionNow = true;

		m_bStart = true;
	}

	public void	MatNumberAllUpdate() {
		foreach (MaterialsCell cell in m_materialsDic.Values) {
			cell.UpdateMatData();
		}
	}

	public void	MatNumberUpdate(int matIdx) {
		m_materialsDic[matIdx].UpdateMatData();
	}

	public void	AddMatEffect(int matIdx) {
		m_materialsDic[matIdx].AddMatEffect();
	}

	public void	SellMatEffect(int matIdx) {
		m_materialsDic[matIdx].SellMatEffect();
	}

	public void	ChangeMatEffect(int matIdx) {
		m_materialsDic[matIdx].ChangeMatEffect();
	}

	public void	ChangeAddMatEffect(int matIdx) {
		m_materialsDic[matIdx].ChangeAddMatEffect();
	}
}
