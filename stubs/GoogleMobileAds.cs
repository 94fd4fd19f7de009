// Stand-in for the mobile ads SDK: AdSize, AdRequest and an ad client that implements the two
// client interfaces of src/GoogleMobileAds/Common. It prints what it shows. An interstitial is
// loaded after LoadAd; shown, it takes the screen as Android does (the app is paused) and closes
// itself after a few seconds, bringing the app back.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal sealed class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        /// <summary>How long a shown interstitial stays on screen, in seconds.</summary>
        public static float InterstitialSeconds = 3f;

        private AdPosition position;
        private bool loaded;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;
        public void ShowBannerView() => Engine.Print("banner ad shown at " + position);
        public void HideBannerView() => Engine.Print("banner ad hidden");
        public void DestroyBannerView() { }

        public void CreateInterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void ShowInterstitial()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("interstitial ad shown");
            Engine.SetApplicationPaused(true);
            Engine.After(InterstitialSeconds, () =>
            {
                Engine.Print("interstitial ad closed");
                Engine.SetApplicationPaused(false);
            });
        }

        public void DestroyInterstitial() => loaded = false;
    }
}
