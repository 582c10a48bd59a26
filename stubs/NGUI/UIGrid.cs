// Stands in for NGUI's UIGrid: lays its active children out in one column, cell by cell.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places the active children in order downwards by cellHeight from the grid's
	/// origin.</summary>
	void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			float z = child.localPosition.z;
			child.localPosition = new Vector3(0f, -index * cellHeight, z);
			index++;
		}
	}
}
