// Stand-in for the game's CommonAdManager (its ad plug-in wrapper): a rewarded ad is always watched
// to the end (OnFinishAd on the next frame); interstitials only log. Survives scene loads.
using System;
using UnityEngine;

public class CommonAdManager : Singleton<CommonAdManager>
{
	public static event Action OnFinishAd;
	public static event Action OnSkippedAd;
	public static event Action OnFailedAd;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Initialize()
	{
		Debug.Log("CommonAdManager: Initialize");
	}

	public void PrepareLoadInterstitialAd()
	{
		Debug.Log("CommonAdManager: PrepareLoadInterstitialAd");
	}

	public void ShowInterstitialAdmob()
	{
		Debug.Log("CommonAdManager: ShowInterstitialAdmob (not shown)");
	}

	public void Show()
	{
		Debug.Log("CommonAdManager: Show (the player watches the ad)");
		Engine.NextFrame(() => OnFinishAd?.Invoke());
	}
}
