// Stand-in for the Google Mobile Ads SDK (not on this machine): banner and interstitial as
// AdsManager.cs uses them. Calls are printed "[ads] ..."; a requested ad loads at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);

        public int Width;
        public int Height;

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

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

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Host.Print("[ads] BannerView(" + adUnitId + ", " + adSize.Width + "x" + adSize.Height + ", " + position + ")");
        }

        public void LoadAd(AdRequest request)
        {
            Host.Print("[ads] BannerView.LoadAd(" + adUnitId + "): banner shown");
        }

        public void Destroy()
        {
            Host.Print("[ads] BannerView.Destroy(" + adUnitId + ")");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad { add { } remove { } } // loads never fail here
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Host.Print("[ads] InterstitialAd(" + adUnitId + ")");
        }

        public void LoadAd(AdRequest request)
        {
            Host.Print("[ads] InterstitialAd.LoadAd(" + adUnitId + ")");
            loaded = true;
            // AdLoaded fires inside LoadAd, so a handler added after the call never runs; the real
            // SDK raises it later, once the network load ends.
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Host.Print("[ads] InterstitialAd.Show(" + adUnitId + ")");
            if (loaded)
            {
                loaded = false;
                // AdOpened and AdClosed fire back to back here, while the real SDK raises AdClosed
                // only once the user dismisses the ad.
                AdOpened?.Invoke(this, EventArgs.Empty);
                AdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            Host.Print("[ads] InterstitialAd.Destroy(" + adUnitId + ")");
            loaded = false;
        }
    }
}
