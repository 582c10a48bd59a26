// Stands in for NGUI's UIScrollView: nothing is dragged here; ResetPosition puts the view back
// where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	bool mStartKnown;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		mStartKnown = true;
	}

	public void ResetPosition()
	{
		if (mStartKnown)
		{
			transform.localPosition = mStartPosition;
		}
	}
}
