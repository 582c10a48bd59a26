// Stands in for NGUI's UIProgressBar: keeps a value between 0 and 1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
