/*
 * Wraps the Heyzap SDK for banner, interstitial and rewarded video ads, keeping the banner state
 * and two call counters in static fields. Start turns off automatic fetching, so each show is
 * followed by a manual Fetch to have the next ad ready. Showing a rewarded video restarts the
 * interstitial count. The rewarded display listener pays out a coin reward that shrinks with each
 * completed video and raises COIN_REWARDED.
 */
using UnityEngine;
using Heyzap;

namespace Screw
{
    public class Heyzap
    {
        public const int MaxRewardCoin = 35;
        public const int MinRewardCoin = 20;
        /// <summary>
        /// Guards ShowBanner so the banner is shown once until DestroyBanner runs;
        /// SetBannerVisibility does nothing before the first show.
        /// </summary>
        private static bool bannerShown = false;
        private const int InterstitialFrenquency = 5;
        private const int IncentivizedFrenquency = 4;

        private static int interstitialCounter = 0;
        private static int incentivizedCounter = 0;

        public static void Start()
        {
            HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
            HZIncentivizedAd.Fetch();
            HZInterstitialAd.SetDisplayListener(InterstitialDisplayListener);
            HZIncentivizedAd.SetDisplayListener(IncentivizedDisplayListener);
        }

        private static int RewardCoin
        {
            get
            {
                // The stored reward is clamped to 20..35 and returned. If it is above 20, a value
                // 1 to 4 lower is stored for next time, since integer Random.Range excludes 4.
                // Example: 35 returns 35 and stores 31..34; 22 returns 22 and may store 18, which
                // the next read clamps to 20. Every read changes the stored value.
                int value = Mathf.Clamp(Settings.CurrentVideoReward, MinRewardCoin, MaxRewardCoin);
                if (value > MinRewardCoin)
                {
                    int nextCoin = value - Random.Range(0, 4) - 1;
                    Settings.CurrentVideoReward = nextCoin;
                }

                return value;
            }
        }


        public static void ShowBanner()
        {
            if (!bannerShown)
            {
                bannerShown = true;
                HZBannerAd.ShowWithOptions(new HZBannerShowOptions() { Position = HZBannerShowOptions.POSITION_BOTTOM });
            }
        }

        public static void SetBannerVisibility(bool visible)
        {
            if (!bannerShown)
            {
                return;
            }
            if (visible)
            {
                HZBannerAd.ShowWithOptions(new HZBannerShowOptions() { Position = HZBannerShowOptions.POSITION_BOTTOM });
            }
            else
            {
                HZBannerAd.Hide();
            }
        }

        public static void DestroyBanner()
        {
            HZBannerAd.Destroy();
            bannerShown = false;
        }

        public static void CountAndShowInterstitial()
        {
            interstitialCounter++;
            // A count that lands on a multiple of 5 while no ad is ready is lost: it only fetches,
            // and the next chance is the following multiple.
            if (!HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Fetch();
            }
            else
            {
                if (interstitialCounter % InterstitialFrenquency == 0 && HZInterstitialAd.IsAvailable())
                {
                    HZInterstitialAd.Show();
                    HZInterstitialAd.Fetch();
                }
            }
        }

        public static void IncreaseIncentivizedCounter()
        {
            incentivizedCounter++;
        }

        public static void ResetInterstitialCounter()
        {
            interstitialCounter = 0;
        }

        static void LoadIncentivized()
        {
            HZIncentivizedAd.Fetch();
        }

        public static void ShowIncentivized()
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                HZIncentivizedAd.Show();
                HZIncentivizedAd.Fetch();
                ResetInterstitialCounter();
            }
        }

        public static bool IsIncentivizedAvailable()
        {
            // The counter starts at 0, so the video is offered at first, then again only after
            // every 4 IncreaseIncentivizedCounter calls.
            return HZIncentivizedAd.IsAvailable() && (incentivizedCounter % IncentivizedFrenquency == 0);
        }

        static void InterstitialDisplayListener(string adState, string adTag)
        {
            if (adState.Equals("audio_starting"))
            {
                EventManager.TriggerEvent("AD_AUDIO_START", null);
            }
            if (adState.Equals("audio_finished"))
            {
                EventManager.TriggerEvent("AD_AUDIO_FINISH", null);
            }
        }

        static void IncentivizedDisplayListener(string adState, string adTag)
        {
            // Audio states are forwarded first, so a rewarded video also raises AD_AUDIO_START and
            // AD_AUDIO_FINISH.
            InterstitialDisplayListener(adState, adTag);
            if (adState.Equals("incentivized_result_complete"))
            {
                // user successfully watched the ad and should be rewarded

                int addCoin = RewardCoin;

                // RewardCoin is read once into addCoin, so the added and reported amounts match
                // and the stored reward drops only once.
                Settings.AddCoin(addCoin, true);
                CoinRewardedEventParams e = new CoinRewardedEventParams();
                e.newCoin = Settings.GetCoin();
                e.rewardedCoin = addCoin;
                EventManager.TriggerEvent("COIN_REWARDED", e);
            }
        }

    }
}
