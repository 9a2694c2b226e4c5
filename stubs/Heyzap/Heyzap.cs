// Stand-in for the Heyzap ads SDK (not on this machine): start, the test suite, the banner, and
// interstitial and rewarded ads. Every call is printed "[ads] ..."; a fetched ad is available, and
// showing it reports the display states to the listener, then it is used up.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

        public static void start(string publisherId, int options)
        {
            Host.Print("[ads] HeyzapAds.start(" + publisherId + ", " + options + ")");
        }

        public static void ShowMediationTestSuite()
        {
            Host.Print("[ads] HeyzapAds.ShowMediationTestSuite()");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        static string state = "none";

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Set("ShowWithOptions(" + options.Position + ")", "shown at " + options.Position);
        }

        public static void Hide()
        {
            Set("Hide()", state == "none" ? state : "hidden");
        }

        public static void Destroy()
        {
            Set("Destroy()", "none");
        }

        static void Set(string call, string newState)
        {
            state = newState;
            Host.Print("[ads] HZBannerAd." + call + ": banner " + state);
        }
    }

    public delegate void AdDisplayListener(string state, string tag);

    // One ad kind's state: fetched or not, and its display listener.
    struct HZAd
    {
        readonly string name;
        readonly bool incentivized;
        bool available;
        AdDisplayListener listener;

        public HZAd(string name, bool incentivized)
        {
            this.name = name;
            this.incentivized = incentivized;
        }

        public void Fetch()
        {
            Host.Print("[ads] " + name + ".Fetch()");
            // The ad is available at once and reported within Fetch, while the real SDK fetches
            // over the network and reports availability later.
            available = true;
            Report("available");
        }

        public bool IsAvailable()
        {
            Host.Print("[ads] " + name + ".IsAvailable(): " + (available ? "true" : "false"));
            return available;
        }

        public void Show()
        {
            Host.Print("[ads] " + name + ".Show()");
            if (!available)
            {
                Report("failed");
                return;
            }
            available = false;
            // Every display state is reported within Show, one right after another, while the real
            // SDK reports them over time as the ad plays and closes.
            Report("show");
            Report("audio_starting");
            Report("audio_finished");
            if (incentivized)
            {
                Report("incentivized_result_complete");
            }
            Report("hide");
        }

        public void SetDisplayListener(AdDisplayListener displayListener)
        {
            Host.Print("[ads] " + name + ".SetDisplayListener()");
            listener = displayListener;
        }

        void Report(string state)
        {
            Host.Print("[ads] " + name + " state: " + state);
            if (listener != null)
            {
                listener(state, "default");
            }
        }
    }

    public static class HZInterstitialAd
    {
        static HZAd ad = new HZAd("HZInterstitialAd", false);

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show(); }
        public static void SetDisplayListener(AdDisplayListener listener) { ad.SetDisplayListener(listener); }
    }

    public static class HZIncentivizedAd
    {
        static HZAd ad = new HZAd("HZIncentivizedAd", true);

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show(); }
        public static void SetDisplayListener(AdDisplayListener listener) { ad.SetDisplayListener(listener); }
    }
}
