/*
 * Wraps AdMob banner and interstitial ads and Heyzap rewarded ads behind static helpers that share
 * one banner, one interstitial and one call counter. Start runs the Heyzap setup once per process,
 * guarded by a static flag. The interstitial goes through a cycle. LoadInterstitial creates it and
 * hooks four callbacks, and CountAndShowInterstitial shows it on every fourth call once it has
 * loaded. The close handler then unhooks and destroys it and loads a replacement. The load-failure
 * handler unhooks and destroys it and clears the field, so the next count loads a new one.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManager : MonoBehaviour
{

    public const string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public const string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    /// <summary>
    /// Created at most once by ShowBannerAd and set back to null by RemoveBannerAd, so a second
    /// show call while a banner exists does nothing.
    /// </summary>
    static BannerView bannerView = null;
    static InterstitialAd interstitialAd;

    private const int InterstitialFrenquency = 4;
    private static bool _initialized = false;

    /// <summary>
    /// Counts CountAndShowInterstitial calls for the whole process; the interstitial appears only
    /// on calls where this is a multiple of InterstitialFrenquency, e.g. calls 4, 8 and 12.
    /// </summary>
    private static int counter = 0;

    void Start()
    {
        // Static flag, so the Heyzap setup runs once even when a scene holding this component is
        // loaded again.
        if (!_initialized)
        {
            Screw.Heyzap.Start();
            if (Billing.ShouldShowAds())
            {

            }

            _initialized = true;
        }
    }

    static void ShowBannerAd()
    {
        if (bannerView == null)
        {
            AdSize size = AdSize.Banner;

            // iPads get the larger leaderboard size; every other model keeps the standard banner
            // size.
            if (SystemInfo.deviceModel.Contains("iPad"))
            {
                size = AdSize.Leaderboard;
            }

            bannerView = new BannerView(ADMOB_BANNER_ID, size, AdPosition.Bottom);

            AdRequest request = new AdRequest.Builder().Build();

            bannerView.LoadAd(request);
        }
    }

    static void RemoveBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    static void CountAndShowInterstitial()
    {
        counter++;
        // With no interstitial yet, or after a failed load cleared it, this call only starts
        // loading. The ad can first appear on a later multiple of the frequency, and a multiple
        // reached while the ad is still loading is skipped.
        if (interstitialAd == null)
        {
            LoadInterstitial();
        }
        else
        {
            if (counter % InterstitialFrenquency == 0 && interstitialAd.IsLoaded())
            {
                ShowAndLoadNewInterstitial();
            }
        }
    }

    static void LoadInterstitial()
    {

        interstitialAd = new InterstitialAd(ADMOB_INTERSTITIAL_ID);

        AdRequest request = new AdRequest.Builder().Build();

        // Handlers are attached before LoadAd so they are already in place when the load result
        // arrives.
        RegisterCallback(interstitialAd);

        interstitialAd.LoadAd(request);

    }

    /// <summary>
    /// The shown ad is destroyed and a fresh one requested once it closes (OnInterstitialClosed).
    /// </summary>
    static void ShowAndLoadNewInterstitial()
    {
        interstitialAd.Show();
    }

    static void LoadIncentivized()
    {

        Heyzap.HZIncentivizedAd.Fetch();
    }

    static void ShowIncentivized()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
            Heyzap.HZIncentivizedAd.Fetch();
        }
    }

    static bool IsIncentivizedAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }

    static void RegisterCallback(InterstitialAd ad)
    {
        ad.AdLoaded += OnAdLoaded;
        ad.AdFailedToLoad += OnAdFailedToLoad;
        ad.AdOpened += OnInterstitialOpened;
        ad.AdClosed += OnInterstitialClosed;
    }

    static void UnregisterCallback(InterstitialAd ad)
    {
        ad.AdLoaded -= OnAdLoaded;
        ad.AdFailedToLoad -= OnAdFailedToLoad;
        ad.AdOpened -= OnInterstitialOpened;
        ad.AdClosed -= OnInterstitialClosed;
    }

    static void OnAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    static void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("OnAdFailedToLoad event received - " + sender + " - " + args.Message);
        // Only the current interstitial is cleared; the null field lets the next
        // CountAndShowInterstitial call create and load a new one.
        if (sender == interstitialAd)
        {
            UnregisterCallback(interstitialAd);
            interstitialAd.Destroy();
            interstitialAd = null;
        }
    }

    static void OnInterstitialOpened(object sender, System.EventArgs args)
    {

    }

    /// <summary>
    /// Callbacks are removed before Destroy so the old ad's events no longer reach these handlers.
    /// </summary>
    static void OnInterstitialClosed(object sender, System.EventArgs args)
    {
        if (sender == interstitialAd)
        {
            UnregisterCallback(interstitialAd);
            interstitialAd.Destroy();
            // Unlike the failure path, the field is reassigned at once to a freshly loading ad.
            LoadInterstitial();
        }
    }

}
