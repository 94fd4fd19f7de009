using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  /// <summary>
  /// A banner must be created with CreateBannerView before it is loaded, shown, hidden or
  /// destroyed.
  /// </summary>
  internal interface IGoogleMobileAdsBannerClient
  {
    // Creates an instance of the BannerView.
    void CreateBannerView(string adUnitId, AdSize adSize,
			AdPosition position);

    // Loads a Google DFP ad.
    void LoadAd(AdRequest request);

    // Shows the BannerView on the screen.
    void ShowBannerView();

    // Hides the BannerView from the screen.
    void HideBannerView();

    // Destroys the banner and releases its resources from memory.
    void DestroyBannerView();
  }

  /// <summary>
  /// CreateInterstitialAd must come first. Show only after IsLoaded returns true.
  /// </summary>
  internal interface IGoogleMobileAdsInterstitialClient
  {
    // Creates an instance of the InterstitialAd.
    void CreateInterstitialAd(string adUnitId);

    // Loads a Google DFP ad.
    void LoadAd(AdRequest request);

    // Checks if an interstitial has loaded.
    bool IsLoaded();

    // Shows the InterstitialAd on the screen.
    void ShowInterstitial();

    // Destroys the interstitial and releases its resources from memory.
    void DestroyInterstitial();
  }
}
