// Stands in for NGUI's UIGrid: lays its active children out in one row or column, cell by cell.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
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

	/// <summary>Places the active children in order: rightwards by cellWidth (Horizontal) or
	/// downwards by cellHeight (Vertical), starting at the grid's origin.</summary>
	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(index * cellWidth, 0f, z)
				: new Vector3(0f, -index * cellHeight, z);
			index++;
		}
	}
}
