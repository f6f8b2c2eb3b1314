/*
 * Keeps the scene's interstitial behind a static Instance set in Awake; ShowInterstitial shows it
 * only when loaded, and ShowAds reads the no_ads balance each time.
 */
using UnityEngine;
using Soomla.Store;
using GoogleMobileAds.Api;

public class GoogleMobileAdsScript : MonoBehaviour
{
    public static GoogleMobileAdsScript Instance;

    private InterstitialAd interstitial;

    void Awake()
    {
        Instance = this;
        interstitial = new InterstitialAd("interstitial");
    }

    // Ads show until ad removal is owned.
    public bool ShowAds
    {
        get { return StoreInventory.GetItemBalance(GameAssets.NO_ADS_LTVG.ItemId) == 0; }
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
            interstitial.Show();
    }
}
