// Stand-in for Google Mobile Ads: an interstitial that is loaded once made and shows once.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string unitId;
        private bool loaded = true;

        public InterstitialAd(string unitId) { this.unitId = unitId; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Debug.Log("Interstitial ad " + unitId + " shown");
            loaded = false;
        }
    }
}
