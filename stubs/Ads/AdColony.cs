// Stand-in for the AdColony plug-in: no video is ever available, so ShowVideoAd answers
// OnVideoFinished(false) on the next frame.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony: ShowVideoAd " + zoneId + " (no video)");
		Engine.NextFrame(() => OnVideoFinished?.Invoke(false));
	}
}
