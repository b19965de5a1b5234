// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api), as Ad.cs calls it. No ad
// service is reached: loading marks the ad loaded, and showing prints a line and marks it shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public bool shown;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("Interstitial ad " + adUnitId + " shown");
            shown = true;
        }
    }
}
