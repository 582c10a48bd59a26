// Stands in for NGUI's UITweener: plays once from the start over `duration` after `delay`,
// advanced by Update, and disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	float mTime;

	/// <summary>Rewinds to the start (the delay counts again) and shows the start value.</summary>
	public void ResetToBeginning()
	{
		mTime = 0f;
		OnUpdate(0f);
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime < delay)
		{
			return;
		}
		float factor = duration > 0f ? Mathf.Clamp01((mTime - delay) / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
		{
			enabled = false;
		}
	}

	/// <summary>Applies the value at `factor` (0 = start, 1 = end).</summary>
	protected abstract void OnUpdate(float factor);
}
