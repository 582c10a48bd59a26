/*
 * Builds the fish market list and drives the periodic price refresh. Start creates one
 * FishsaleCell per key in FishTable.keylist, stores it by table index, and then has the grid lay
 * the cells out. FixedUpdate advances a slider over roughly 30 seconds. Each time the slider
 * fills, it re-rolls and redraws the price of every fish with index 1 to 27. The public methods
 * forward an index to the matching cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishsalePage : MonoBehaviour {

	public GameObject	m_fishsaleCellPrefab;

	/// <summary>
	/// Keyed by FishTable.idx. Dictionary.Add throws if two keys share an index. The indexer
	/// lookups below throw if an index has no cell.
	/// </summary>
	Dictionary< int, FishsaleCell> 	m_fishsaleDic = new Dictionary<int, FishsaleCell>();

	[SerializeField]
	GameObject	m_scrollViewGrid;
	UIGrid		m_uiGrid;

	[SerializeField]
	UISlider	m_uiSlider;

	[SerializeField]
	UILabel		m_QuoteLabel;

	public bool	m_bStart;
	float		m_stateTime = 0.0f;
	float		m_deltaTime = 0.0f;

	void Start () {

		m_uiGrid = m_scrollViewGrid.GetComponent<UIGrid>();

		ArrayList	list = FishTable.keylist();

		foreach (var fishKey in list) {

			GameObject	cellObj = NGUITools.AddChild(m_scrollViewGrid, m_fishsaleCellPrefab);

			FishsaleCell	fishsaleCell = cellObj.GetComponent<FishsaleCell>();
			fishsaleCell.Create( fishKey.ToString() );
			m_fishsaleDic.Add(FishTable.idx(fishKey.ToString()), fishsaleCell );
		}

		m_uiGrid.repositionNow = true;

		m_uiSlider.value = 1.0f;

		m_QuoteLabel.text = LocalTable.text("UI_MARKETCONDITIONS_TEXT");
		
		m_bStart = true;
	}

	void	FixedUpdate() {

		// Work happens at most every 0.1 s of accumulated time. Each step adds elapsed/30 to the
		// cycle, so the slider fills in about 30 s.
		m_deltaTime += Time.deltaTime;

		if (m_deltaTime < 0.1f) {
			return;
		}

		m_stateTime = m_stateTime + m_deltaTime / 30.0f;
		m_deltaTime = 0.0f;

		// When the cycle completes, it resets to 0 and cells 1 to 27 get a new random price and a
		// recomputed stock value.
		if (m_stateTime >= 1.0f) {
			m_stateTime = 0.0f;

			for (int fishIdx=1; fishIdx<28 ;fishIdx++) {

				FishsaleCell cell = m_fishsaleDic[fishIdx];
				cell.RandomPrice();
				cell.UpdateFishData();
			}
		}

		m_uiSlider.value = m_stateTime;
	}

	public void	FishPriceAllUpdate() {
		for (int fishIdx=1; fishIdx<28 ;fishIdx++) {

			FishsaleCell cell = m_fishsaleDic[fishIdx];
			cell.UpdateFishData();
		

		}
	}

	public void	QuestIcon(int fishIdx) {

		for (int i=1; i<28 ;i++) {
			FishsaleCell cell = m_fishsaleDic[i];

			if (i == fishIdx) {
				cell.QuestIcon(true);
			} else {
				cell.QuestIcon(false);
			}
		}
	}

	public void	FishPriceUpdate(int fishIdx) {

		FishsaleCell cell = m_fishsaleDic[fishIdx];
		cell.UpdateFishData();
	}

	public long	GetCurrentFishPrice( int fishIdx) {

		FishsaleCell cell = m_fishsaleDic[fishIdx];

		return cell.fishCurrentPrice;
	}

	public int	GetFishType( int fishIdx ) {

		FishsaleCell cell = m_fishsaleDic[fishIdx];

		return cell.fishType;
	} 

	public void	AddFishEffect(int fishIdx) {

		FishsaleCell cell = m_fishsaleDic[fishIdx];
		cell.AddFishEffect();

	}

	public void	SellFishEffect(int fishIdx) {

		FishsaleCell cell = m_fishsaleDic[fishIdx];
		cell.SellFishEffect();

	}
}
