using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdManager:MonoBehaviour
{

	public enum BannerAdPosition
	{
		Top = 0,
		Bottom = 1
	}

    public static AdManager SharedInstance
    {
        get { return Continue.Utilities.SingletonMonoBehaviour<AdManager>.Instance; }
    }

	[SerializeField]
	private BannerAdPosition bannerAdPosition;

	private float lastInterstitialTime = 0.0f;
	private float timeRequiredForNextInterstitial = 0.0f;

	[SerializeField]
	private float minimumTimeBetweenInterstitials = 30.0f;
	[SerializeField]
	private float maximumTimeBetweenInterstitials = 120.0f;

    public bool ShowInterstitialAd(bool force = false)
    {
		return false;
    }

	public IEnumerator ShowInterstitialAdAndWait(float delay = 1.0f, bool force = false)
	{
		yield return 0;
	}

	public void ShowBannerAd ()
	{
	}

	public void HideBannerAd ()
	{
	}

	public bool ShowingInterstitialAd
	{
		get;
		private set;
	}

	public bool ShowingBannerAd
	{
		get;
		private set;
	}

	public bool ShouldShowInterstitialAd
	{
		get
		{
			return (Time.time - lastInterstitialTime) > timeRequiredForNextInterstitial;
		}
	}

	void Start ()
	{
		timeRequiredForNextInterstitial = Random.Range (minimumTimeBetweenInterstitials, maximumTimeBetweenInterstitials);
	}
}
