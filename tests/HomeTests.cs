// The home screen's jobs, the coin shop, likes and help, then the rules of ads, coins and the best
// score that they rest on.
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static GameUnderTest;

public class HomeTests
{
    [Fact]
    public void Home_TitleAndMenuAnimateInWhileBricksAndCloudsScrollAndTheBattlePreloads()
    {
        // Every case starts the game from a fresh run; the 0.05 second wait catches the intro
        // before its animations have moved anything.
        Start();
        Do("wait 0.05");
        // At this moment the title is still far off-screen to the left, the bottom panel has zero
        // width and the play button is fully transparent.
        Assert.True(Rect("FlipLabel").anchoredPosition.x < -1000);
        Assert.Equal(0, GameObject.Find("BottomPanel").transform.localScale.x);
        Assert.Equal(0, Alpha("PlayButton"));
        // Three seconds are enough for every intro animation to reach its resting value, checked
        // below.
        Do("wait 3");
        Assert.Equal(1, Alpha("PlayButton"));
        Assert.Equal(new Vector2(0, 678), Rect("FlipLabel").anchoredPosition);
        Assert.Equal(new Vector2(0, 350), Rect("HippoLabel").anchoredPosition);
        Assert.Equal(1, GameObject.Find("BottomPanel").transform.localScale.x);
        Assert.True(Active("DotPanel"));
        Transform root = GameObject.Find("HomeRoot").transform;
        // The brick and cloud with the largest z are taken, so the same objects are measured
        // before and after the one-second wait.
        Transform brick = root.GetComponentsInChildren<Enemy>().Select(e => e.transform).OrderBy(t => t.position.z).Last();
        Transform cloud = Clouds().OrderBy(t => t.position.z).Last();
        Assert.Equal(6, Clouds().Count);
        float brickZ = brick.position.z, cloudZ = cloud.position.z;
        Do("wait 1");
        // The brick moves about 1.8 units and the cloud about 1.95 units toward smaller z in one
        // second, so the two scroll at different speeds.
        Assert.InRange(brickZ - brick.position.z, 1.75f, 1.85f);
        Assert.InRange(cloudZ - cloud.position.z, 1.9f, 2f);
        // asyncBattleLoader is HomeController's preload of the battle scene. A progress of 0.9
        // without isDone is how Unity reports a scene load that is held back from activation, so
        // the battle is loaded but not yet running.
        AsyncOperation battle = Loader();
        Assert.Equal(0.9f, battle.progress);
        Assert.False(battle.isDone);
        Assert.Null(GameObject.Find("BattleController"));
        // The banner is shown at the bottom of the home screen by default, since no remove-ads
        // item is owned.
        Assert.True(Printed("[ads] HZBannerAd.ShowWithOptions(bottom)"));
    }

    [Fact]
    public void Sound_TurnedOffStaysOffOnTheNextRun()
    {
        Start();
        Do("wait 1");
        Assert.Contains("HomeMusic", Sounds());
        // One click both silences the home music and swaps the on button for the off one.
        Do("click SoundOnButton", "wait 0.5");
        Assert.DoesNotContain("HomeMusic", Sounds());
        Assert.Contains("SoundOffButton", Buttons());
        // The restart reuses the same persistent data folder, so the sound-off choice has to be
        // stored there to survive.
        Restart(Application.persistentDataPath);
        Do("wait 1");
        Assert.Contains("SoundOffButton", Buttons());
        Assert.DoesNotContain("SoundOnButton", Buttons());
        Assert.DoesNotContain("HomeMusic", Sounds());
    }

    [Fact]
    public void RemoveAds_UnpaidAnswerGivesNothing()
    {
        Start();
        // MarketAnswersPaid is left false here, so the market reports the purchase as cancelled.
        Do("wait 3", "click RemoveAdsButton");
        Assert.True(Printed("[store] market purchase of " + StoreAssets.NOADS_PRODUCT_ID + " started"));
        Assert.True(Printed("[store] market answered unpaid: " + StoreAssets.NOADS_PRODUCT_ID + " cancelled"));
        // An unpaid answer changes nothing: no noads balance, the button stays and the banner is
        // not destroyed.
        Assert.Equal(0, StoreInventory.GetItemBalance("noads"));
        Assert.Contains("RemoveAdsButton", Buttons());
        Assert.False(Printed("HZBannerAd.Destroy()"));
    }

    [Fact]
    public void RemoveAdsAndCoinPack_PaidAnswerGivesNoAdsAndCoinsWithTheEffect()
    {
        Start(before: PastTutorial);
        try
        {
            // MarketAnswersPaid is static, so the finally block resets it even when an assertion
            // fails; otherwise later tests would be paid as well.
            SoomlaStore.MarketAnswersPaid = true;
            Do("wait 3", "click RemoveAdsButton");
            Assert.Equal(1, StoreInventory.GetItemBalance("noads"));
            Assert.True(Printed("[ads] HZBannerAd.Destroy()"));
            Assert.DoesNotContain("RemoveAdsButton", Buttons());
            // With the remove-ads button gone, the rate button moves to the centre of its row.
            Assert.Equal(Vector2.zero, Rect("RateButton").anchoredPosition);
            // The log is cleared so the banner check below covers only the battle played after the
            // purchase.
            Host.Printed.Clear();
            Do("click PlayButton", "wait 1", "tap", "wait 4");
            Assert.False(Printed("HZBannerAd.ShowWithOptions"));
            Do("click PlusCoinButton", "wait 1", "click Pack1Button", "wait 0.6");
            // Pack1 credits 250 coins to the inventory as soon as the purchase is answered.
            Assert.Equal(250, StoreInventory.GetItemBalance("currency_coins"));
            Assert.True(Active("CoinRewardEffect"));
            Assert.Contains("giftCoinDropSource", Sounds());
            Do("wait 3");
            // CoinText shows 250 only after the further three seconds, while the reward effect
            // plays.
            Assert.Equal("250", Shown("CoinText"));
        }
        finally
        {
            SoomlaStore.MarketAnswersPaid = false;
        }
    }

    [Fact]
    public void Rate_OpensTheStorePage()
    {
        Start();
        Do("wait 3", "click RateButton");
        // The rate button passes GameConfig.APP_ID to the device call that opens the store page.
        Assert.True(Printed("[device] com.mellalin.screw.store.StoreUtils.openStore(" + GameConfig.APP_ID + ")"));
    }

    [Fact]
    public void HowToPlay_OpensClosesAndItsPlayStartsATutorialBattle()
    {
        // PastTutorial would normally skip the tutorial, so its appearance below can only come
        // from starting the battle through How to Play.
        Start(before: PastTutorial);
        Do("wait 3", "click HowToPlayButton", "wait 0.2");
        Assert.NotNull(Shown("HowToPlayText"));
        Do("click HowToPlayCloseButton", "wait 0.5");
        Assert.False(Active("HowPlayPanel"));
        Do("click HowToPlayButton", "wait 0.2", "click HowToPlayPlayButton", "wait 1");
        Assert.Null(GameObject.Find("HomeRoot"));
        Assert.Equal("Tap to lie down", Shown("TutorLieLabel"));
        Assert.Contains("TutorialPanel", Buttons());
    }

    [Fact]
    public void Play_StartsThePreloadedBattle()
    {
        Start(before: PastTutorial);
        Do("wait 3");
        AsyncOperation battle = Loader();
        // The click activates the preloaded AsyncOperation instead of starting a new load, so the
        // same object becomes done.
        Do("click PlayButton", "wait 1");
        Assert.True(battle.isDone);
        Assert.Null(GameObject.Find("HomeRoot"));
        Assert.Equal("0", Shown("ScoreText"));
        Assert.Contains("CharacterButton", Buttons());
        // Three runs counted by PastTutorial mean a plain Play gives no tutorial panel.
        Assert.DoesNotContain("TutorialPanel", Buttons());
    }

    [Fact]
    public void CoinShop_OpensFromGoUnder100CoinsBuysUnpaidAndGoesBack()
    {
        Start(before: PastTutorial);
        // The run ends with 0 coins, so the Go button opens the coin shop in place of the
        // game-over buttons.
        Do("wait 1", "click PlayButton", "wait 1", "tap", "wait 4", "click GoButton", "wait 1");
        Assert.Contains("Pack1Button", Buttons());
        Assert.DoesNotContain("PlayAgainButton", Buttons());
        Do("click Pack1Button");
        Assert.True(Printed("[store] market purchase of " + StoreAssets.PACKAGECOIN_1_PRODUCT_ID + " started"));
        Assert.True(Printed("[store] market answered unpaid: " + StoreAssets.PACKAGECOIN_1_PRODUCT_ID + " cancelled"));
        // After a cancelled purchase the wait panel is closed, so the shop stays usable.
        Assert.False(Active("WaitPanel"));
        Assert.Equal(0, Settings.GetCoin());
        Assert.Equal(0, StoreInventory.GetItemBalance("noads"));
        Do("click ShopBackButton", "wait 1");
        Assert.Contains("PlayAgainButton", Buttons());
        Assert.DoesNotContain("Pack1Button", Buttons());
        // Back from the shop returns to the game-over menu, not to the home screen.
        Assert.Equal(Menu.State.GAME_OVER, Menu.Instance.GetState());
    }

    [Fact]
    public void LikeAndHelpButtons_CallTheDevice()
    {
        Start(before: PastTutorial);
        Do("wait 1", "click PlayButton", "wait 1", "click CharacterButton", "wait 1", "click CharacterLikeButton");
        // The character screen's like button and the game-over like button pass different first
        // arguments to the same device call.
        Assert.True(Printed("[device] com.mellalin.screw.utils.Utils.openFacebook(YOUR_FACEBOOK_PAGE_ID, examplepage)"));
        Do("click CharacterBackButton", "wait 1", "tap", "wait 4", "click LikeButton", "click HelpButton");
        Assert.True(Printed("[device] com.mellalin.screw.utils.Utils.openFacebook(000000000000000, examplepage)"));
        // The help button opens the ad mediation test suite.
        Assert.True(Printed("[ads] HeyzapAds.ShowMediationTestSuite()"));
    }

    [Fact]
    public void NoAdsOwned_HomeShowsNoBannerAndSpreadsTheMenu()
    {
        Start(before: () =>
        {
            // Billing is initialized before the item is given, so the noads balance exists before
            // the home screen asks whether to show ads.
            Billing.Initialize();
            StoreInventory.GiveItem("noads", 1);
        });
        Assert.False(Billing.ShouldShowAds());
        Do("wait 3");
        Assert.False(Printed("HZBannerAd.ShowWithOptions"));
        Assert.DoesNotContain("RemoveAdsButton", Buttons());
        // Without the remove-ads button, the remaining side buttons spread to x = ±412.
        Assert.Equal(new Vector2(412, 0), Rect("HowToPlayButton").anchoredPosition);
        Assert.Equal(new Vector2(-412, 0), Rect("SoundOnButton").anchoredPosition);
    }

    [Fact]
    public void Coins_PendingUntilSaveThenOneGiveOrTake()
    {
        Start();
        // Without the second argument, AddCoin and SpendCoin change only Settings' pending count:
        // 30 - 10 = 20, while the inventory still holds 0.
        Settings.AddCoin(30);
        Settings.SpendCoin(10);
        Assert.Equal(20, Settings.GetCoin());
        Assert.Equal(0, StoreInventory.GetItemBalance("currency_coins"));
        Settings.Save();
        Assert.Equal(20, StoreInventory.GetItemBalance("currency_coins"));
        // Passing true writes straight to the inventory: 20 - 5 = 15, then 15 + 7 = 22, and
        // GetCoin agrees.
        Settings.SpendCoin(5, true);
        Assert.Equal(15, StoreInventory.GetItemBalance("currency_coins"));
        Settings.AddCoin(7, true);
        Assert.Equal(22, StoreInventory.GetItemBalance("currency_coins"));
        Assert.Equal(22, Settings.GetCoin());
    }

    [Fact]
    public void BestScore_OnlyAHigherScoreIsNew()
    {
        Start();
        // Only a strictly higher score returns true: 5 is new, a second 5 and then 4 are not, and
        // 6 is new.
        Assert.True(Settings.UpdateHightScore(5));
        Assert.False(Settings.UpdateHightScore(5));
        Assert.False(Settings.UpdateHightScore(4));
        Assert.True(Settings.UpdateHightScore(6));
        Assert.Equal(6, Settings.GetHightScore());
    }

    [Fact]
    public void VideoReward_Falls1To4EachTimeFrom35DownTo20()
    {
        // The seed makes the reward draws repeatable.
        Start(seed: 7);
        Do("wait 1");
        List<int> rewards = new List<int>();
        // Each call pays out at once, and the change in GetCoin is the reward for that video.
        for (int i = 0; i < 14; i++)
        {
            int before = Settings.GetCoin();
            Screw.Heyzap.ShowIncentivized();
            rewards.Add(Settings.GetCoin() - before);
        }
        Assert.Equal(35, rewards[0]);
        for (int i = 1; i < rewards.Count; i++)
        {
            // Each reward lies between prev - 4 and prev - 1, floored at 20. For example, after 35
            // the next is 31 to 34, and once a reward reaches 20 both bounds are 20.
            Assert.InRange(rewards[i], Mathf.Max(20, rewards[i - 1] - 4), Mathf.Max(20, rewards[i - 1] - 1));
        }
        // Dropping only 1 each time, 14 rewards would end at 35 - 13 = 22, so reaching 20 depends
        // on the seeded draws.
        Assert.Equal(20, rewards.Last());
        // The rewards go straight to the inventory without a Save.
        Assert.Equal(rewards.Sum(), StoreInventory.GetItemBalance("currency_coins"));
    }

    [Fact]
    public void AdGates_VideoOfferedEveryFourthGameOverInterstitialEveryFifth()
    {
        Start();
        Do("wait 1");
        List<bool> offered = new List<bool>();
        for (int i = 0; i < 5; i++)
        {
            // The counter is checked before each increment. The video is offered at counts 0 and 4
            // and not at 1 to 3.
            offered.Add(Screw.Heyzap.IsIncentivizedAvailable());
            Screw.Heyzap.IncreaseIncentivizedCounter();
        }
        Assert.Equal(new[] { true, false, false, false, true }, offered);
        // This is the first count, so the loop below covers counts 2 to 10.
        Screw.Heyzap.CountAndShowInterstitial();
        Host.Printed.Clear();
        for (int i = 2; i <= 10; i++)
        {
            Screw.Heyzap.CountAndShowInterstitial();
            // Remove both checks for the line and deletes it, so each pass sees only its own show.
            // The interstitial appears at counts 5 and 10 only.
            Assert.Equal(i % 5 == 0, Host.Printed.Remove("[ads] HZInterstitialAd.Show()"));
        }
        Screw.Heyzap.CountAndShowInterstitial();
        // Eleven counts have been made when the video plays.
        Screw.Heyzap.ShowIncentivized();
        Host.Printed.Clear();
        for (int i = 0; i < 4; i++)
        {
            Screw.Heyzap.CountAndShowInterstitial();
        }
        // Without a reset, the fourth call would be count 15 and show an interstitial. Since only
        // the fifth call shows one, the video restarts the interstitial count.
        Assert.False(Printed("HZInterstitialAd.Show()"));
        Screw.Heyzap.CountAndShowInterstitial();
        Assert.True(Printed("HZInterstitialAd.Show()"));
    }

    static void PastTutorial()
    {
        // A tutor count of 3 is past the three runs in which the tutorial shows.
        PlayerPrefs.SetInt("_TutorCountKey_", 3);
    }

    // Starts the game again, as GameUnderTest.Start does, but on the data folder of an earlier run.
    static void Restart(string folder)
    {
        // Host.Reset runs before the game starts, so the new run loads its saved data from that
        // folder.
        Start(before: () => Host.Reset(folder));
    }

    static RectTransform Rect(string name)
    {
        return GameObject.Find(name).GetComponent<RectTransform>();
    }

    static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().color.a;
    }

    static AsyncOperation Loader()
    {
        return Field<AsyncOperation>(GameObject.Find("HomeRoot").GetComponent<HomeController>(), "asyncBattleLoader");
    }

    static List<Transform> Clouds()
    {
        // Cloud objects are found by the "Cloud_0" prefix of their names.
        return GameObject.Find("HomeRoot").GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Cloud_0")).ToList();
    }

    static List<string> Buttons()
    {
        return Listed("buttons");
    }

    static List<string> Sounds()
    {
        return Listed("sounds");
    }

    static List<string> Listed(string what)
    {
        // The last matching screen line holds the latest state. Last throws if no such line was
        // printed.
        string line = Screen().Last(l => l.StartsWith("[screen] " + what + ": "));
        return line.Substring(("[screen] " + what + ": ").Length).Split(", ").ToList();
    }
}
