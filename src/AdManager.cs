/*
 * Shows a Google Mobile Ads banner and interstitial through one shared component and spaces
 * interstitials out with a random wait. Start creates both clients and requests their first ads.
 * ShowInterstitialAd checks that an ad is loaded and the wait has passed, then records the time
 * and draws the next wait. The showing flag stays set until the app resumes from a pause, which
 * clears it and requests a new interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class AdManager:MonoBehaviour
{

	/// <summary>
	/// Start casts these to AdPosition by number, so the numeric values matter.
	/// </summary>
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

	[SerializeField]
	private string bannerAdUnitId;
	[SerializeField]
	private string interstitialAdUnitId;

	private IGoogleMobileAdsBannerClient bannerClient;
	private IGoogleMobileAdsInterstitialClient interstitialClient;

    public bool ShowInterstitialAd(bool force = false)
    {
		// The ad must be loaded in every case, and force skips only the time check.
		if (!interstitialClient.IsLoaded () || !(force || ShouldShowInterstitialAd))
		{
			return false;
		}

		ShowingInterstitialAd = true;
		interstitialClient.ShowInterstitial ();

		lastInterstitialTime = Time.time;
		// With the defaults this draws a float from 30 to 120 seconds.
		timeRequiredForNextInterstitial = Random.Range (minimumTimeBetweenInterstitials, maximumTimeBetweenInterstitials);
		return true;
    }

	public IEnumerator ShowInterstitialAdAndWait(float delay = 1.0f, bool force = false)
	{
		yield return new WaitForSeconds (delay);

		// If nothing was shown, the flag stays false and the loop ends at once.
		ShowInterstitialAd (force);
		while (ShowingInterstitialAd)
		{
			yield return 0;
		}
	}

	public void ShowBannerAd ()
	{
		if (!ShowingBannerAd)
		{
			bannerClient.ShowBannerView ();
			ShowingBannerAd = true;
		}
	}

	public void HideBannerAd ()
	{
		if (ShowingBannerAd)
		{
			bannerClient.HideBannerView ();
			ShowingBannerAd = false;
		}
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
			// Since lastInterstitialTime starts at 0, the first ad waits for the wait drawn in
			// Start; for example, last at 100 s with a 45 s wait allows the next after 145 s.
			return (Time.time - lastInterstitialTime) > timeRequiredForNextInterstitial;
		}
	}

	void Start ()
	{
		timeRequiredForNextInterstitial = Random.Range (minimumTimeBetweenInterstitials, maximumTimeBetweenInterstitials);

		bannerClient = new AdClient ();
		bannerClient.CreateBannerView (bannerAdUnitId, AdSize.SmartBanner, (AdPosition)bannerAdPosition);
		bannerClient.LoadAd (new AdRequest.Builder ().Build ());

		interstitialClient = new AdClient ();
		interstitialClient.CreateInterstitialAd (interstitialAdUnitId);
		interstitialClient.LoadAd (new AdRequest.Builder ().Build ());
	}

	// An interstitial covers the app, which is paused until the ad closes; then the next one loads.
	void OnApplicationPause (bool pause)
	{
		if (!pause && ShowingInterstitialAd)
		{
			ShowingInterstitialAd = false;
			interstitialClient.LoadAd (new AdRequest.Builder ().Build ());
		}
	}
}
