// One short test a job of the battle's menus, each started as the game starts, then the rules
// those jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static GameUnderTest;

/// <summary>
/// Each test calls Start first, then drives the game with Do steps and checks shown texts, printed
/// lines, player prefs and store balances.
/// </summary>
public class GameOverTests
{
    /// <summary>
    /// The store item id whose balance these tests read as the player's banked coins.
    /// </summary>
    const string Coins = "currency_coins";

    // Plays runs to their game over: the play button (home) or play again, the tutorial prompts
    // touched (or a tap once the tutorial is over), then the wait for the fall.
    static void PlayToGameOver(int runs = 1)
    {
        for (int i = 0; i < runs; i++)
        {
            // With runs = 4, four such rounds play back to back, which is how the ad tests reach
            // the fourth game over.
            Do("wait 3", Active("HomeRoot") ? "click PlayButton" : "click PlayAgainButton", "wait 1", "tap",
                "click TutorialPanel", "wait 3", "click TutorialPanel", "wait 8");
        }
    }

    /// <summary>
    /// The space after the id keeps one id from matching a longer id that begins with it.
    /// </summary>
    static bool HeroIs(string id)
    {
        return Screen().Any(l => l.StartsWith("[screen] hero " + id + " "));
    }

    /// <summary>
    /// The x of the anchored position is the pivot's offset from its anchor point, so the layout
    /// checks compare exact placement.
    /// </summary>
    static float X(string name)
    {
        return GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition.x;
    }

    [Fact]
    public void Characters_LockedOneRefusedLikeGivesOneUnlockedOneBecomesTheHero()
    {
        Start(before: () => PlayerPrefs.SetInt("_TutorCountKey_", 3));
        // Owning the bunny from the start lets the last swipe back to it be played without any
        // purchase.
        StoreInventory.GiveItem("CHARACTER_BUNNY", 1);
        Do("wait 3", "click PlayButton", "wait 1", "click CharacterButton", "wait 1");
        Assert.Equal("Hippo", Shown("CharacterName"));
        // The commons come first in catalogue order: Hippo, Playboy Bunny, Cop.
        Do("swipe left", "swipe left", "click CharacterPlayButton", "wait 1");
        Assert.Equal("Cop", Shown("CharacterName"));
        Assert.Equal("CHARACTER_HIPPO", Settings.GetActiveCharacter());

        // Liking prints the device call and grants the cop with a balance of 1; the hero then
        // becomes the cop once the menu is closed.
        Do("click CharacterLikeButton", "click CharacterBackButton", "wait 1");
        Assert.True(Printed("[device] com.mellalin.screw.utils.Utils.openFacebook("));
        Assert.Equal(1, StoreInventory.GetItemBalance("CHARACTER_COP"));
        Assert.Null(Shown("CharacterName"));
        Assert.True(HeroIs("CHARACTER_COP"));

        // One swipe right from Cop lands on the owned bunny, which becomes both the shown hero and
        // the saved active character.
        Do("click CharacterButton", "swipe right", "click CharacterPlayButton", "wait 1");
        Assert.Null(Shown("CharacterName"));
        Assert.True(HeroIs("CHARACTER_BUNNY"));
        Assert.Equal("CHARACTER_BUNNY", Settings.GetActiveCharacter());
    }

    [Fact]
    public void GameOverMenu_ShowsBestCoinsToGoGiftAndFrenchLayout()
    {
        // The run scores 9, under the best kept from before.
        Start(language: SystemLanguage.French, before: () => PlayerPrefs.SetInt("_HIGHT_SCORE_", 20));
        StoreInventory.GiveItem(Coins, 37);
        PlayToGameOver();
        Assert.Equal("BEST 20", Shown("BestText"));
        Assert.Equal("37", Shown("CoinText"));
        // The to-go count is what is missing to reach 100: 100 − 37 = 63.
        Assert.Equal("63", Shown("CoinToGoText"));
        Assert.Equal("FREE GIFT", Shown("FreeGiftText"));
        // Neither offer shows: one game over is not a multiple of four, and 37 coins is under the
        // 100 the slot machine needs.
        Assert.Null(Shown("VideoText"));
        Assert.Null(Shown("WinHippoText"));
        Assert.Equal("TO_GO_French", Shown("ToGoLabel"));
        // These exact positions (350 for the labels, −153 for the count) are the French layout's
        // placements.
        Assert.Equal(350, X("ToGoLabel"));
        Assert.Equal(-153, X("CoinToGoText"));
        Assert.Equal(350, X("PlayAgainLabel"));
    }

    [Fact]
    public void FreeGift_OpensTheBoxCreditsCoinsAndCountsThemUp()
    {
        Start();
        PlayToGameOver();
        Do("click WatchPanel", "wait 3.5");
        // The gift is drawn from the time-gift range checked in the TimeCtrl test below.
        int gift = int.Parse(Shown("GiftCoinText"));
        Assert.InRange(gift, 75, 135);
        // The run began with no coins, so the whole balance is the gift.
        Assert.Equal(gift, StoreInventory.GetItemBalance(Coins));
        // The shake ends where the box came to rest, so the next gift starts from the same place.
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 5), GameObject.Find("GiftObject").transform.localPosition), 0, 1e-4f);

        // Back on the game over menu, the coins count up over two seconds.
        Do("wait 3");
        Assert.Equal(gift.ToString(), Shown("BonusCoinText"));
        // Partway through the count the total lies strictly between 1 and gift − 1, so it is
        // animated rather than set at once.
        Assert.InRange(int.Parse(Shown("CoinText")), 1, gift - 1);
        Do("wait 3");
        Assert.Equal(gift.ToString(), Shown("CoinText"));
        // The gift was consumed, so none is due right after.
        Assert.False(TimeCtrl.CheckGift());
    }

    [Fact]
    public void RewardedVideo_OnTheFourthGameOverGivesCoinsWithTheEffect()
    {
        Start();
        // Each game over counts; the video is offered when the count is a multiple of four.
        PlayToGameOver(4);
        // Read after the four runs, so any coins they earned are part of the base for the +35
        // check.
        int before = Settings.GetCoin();
        Assert.Equal("WATCH A VIDEO", Shown("VideoText"));
        Do("click WatchPanel", "wait 1");
        Assert.True(Printed("[ads] HZIncentivizedAd state: incentivized_result_complete"));
        Assert.Equal(before + 35, StoreInventory.GetItemBalance(Coins));
        Assert.Equal("35", Shown("BonusCoinText"));
        // Checked after the credit: the stored reward lies between 31 and 34, differing from the
        // 35 just given.
        Assert.InRange(Settings.CurrentVideoReward, 31, 34);
        Assert.True(Active("CoinRewardEffect"));
        Do("wait 3");
        Assert.False(Active("CoinRewardEffect"));
        Assert.Equal((before + 35).ToString(), Shown("CoinText"));
    }

    [Fact]
    public void Interstitial_ShowsOnTheFifthGameOverAndTheBannerAtEachGameOver()
    {
        Start();
        PlayToGameOver(4);
        Assert.False(Printed("[ads] HZInterstitialAd.Show()"));
        // Starts the fifth run; while playing, the banner's most recent message must be a hide.
        Do("wait 3", "click PlayAgainButton", "wait 1", "tap");
        Assert.EndsWith("banner hidden", Host.Printed.Last(l => l.StartsWith("[ads] HZBannerAd.")));
        // This wait lets the fifth run fall to its game over, where the interstitial and bottom
        // banner appear.
        Do("wait 8");
        Assert.True(Printed("[ads] HZInterstitialAd state: show"));
        Assert.EndsWith("banner shown at bottom", Host.Printed.Last(l => l.StartsWith("[ads] HZBannerAd.")));
    }

    [Fact]
    public void SlotMachine_SpinsANewCharacterThatBecomesTheHero()
    {
        Start();
        // 120 coins clears the 100 the spin needs and leaves 120 − 100 = 20 afterwards.
        StoreInventory.GiveItem(Coins, 120);
        PlayToGameOver();
        Assert.Equal("WIN A CHARACTER", Shown("WinHippoText"));
        Do("click GoButton", "wait 1", "click SlotMachinePanel", "wait 20");
        // Single throws unless exactly one character has the spun name.
        Character won = Characters.characters.Single(c => c.name == Shown("SpinName"));
        Assert.Equal(won.category.ToString(), Shown("SpinCategory"));
        Assert.Equal(1, StoreInventory.GetItemBalance(won.ID));
        Assert.Equal(20, Settings.GetCoin());
        SlotMachineCtrl slot = GameObject.Find("SlotMachine").GetComponent<SlotMachineCtrl>();
        // Assert.Equal uses Equals, which is exact, so the machine must end exactly at
        // animateToPos, not merely within the tolerance of ==.
        Assert.Equal(Field<Vector3>(slot, "animateToPos"), slot.machineObj.transform.position);
        Do("click SlotPlayButton", "wait 2");
        Assert.True(HeroIs(won.ID));
    }

    [Fact]
    public void Share_SavesTheScreenshotAsPngAndTweetsInThePlayersLanguage()
    {
        Start(language: SystemLanguage.French);
        PlayToGameOver();
        Do("click ShareButton");
        string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // Only the first eight bytes are compared, the same eight that EncodeToPNG writes at the
        // start of every PNG.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, File.ReadAllBytes(file).Take(8));
        // The message is in French because Start set that language, and it carries the shown score
        // and the saved file's path.
        Assert.True(Printed("[device] com.mellalin.screw.twitter.Twitter.tweet(0, J'ai marqué " + Shown("ScoreText")
            + " points à #HighScore ! https://play.google.com/store/apps/details?id=" + GameConfig.APP_ID + ", " + Application.persistentDataPath + "/screenshot.png)"));
    }

    [Fact]
    public void Leaderboard_LogsInPostsTheScoreAndShowsTheBoard()
    {
        Start();
        // The login call is expected within the first second after start, before any run.
        Do("wait 1");
        Assert.True(Printed("[device] com.mellalin.screw.gameservice.GameService.login()"));
        PlayToGameOver();
        // The submitted score must equal the one on screen, with YOUR_LEADERBOARD_ID passed as is.
        Assert.True(Printed("[device] com.mellalin.screw.gameservice.GameService.submitScore(YOUR_LEADERBOARD_ID, " + Shown("ScoreText") + ")"));
        Do("click LeaderboardButton");
        Assert.True(Printed("[device] com.mellalin.screw.gameservice.GameService.showLeaderboard(YOUR_LEADERBOARD_ID)"));
    }

    [Fact]
    public void Settings_UnlockCostsHundredCoinsCountingPendingOnes()
    {
        Start();
        // A bare Character with only its ID set is enough for UnlockCharacter.
        Character cop = new GameObject("Cop").AddComponent<Character>();
        cop.ID = "CHARACTER_COP";
        StoreInventory.GiveItem(Coins, 60);
        // AddCoin adds coins that GetCoin counts but the store does not: 60 + 39 = 99, while the
        // store still holds 60.
        Settings.AddCoin(39);
        Assert.Equal(99, Settings.GetCoin());
        Assert.Equal(60, StoreInventory.GetItemBalance(Coins));
        // 99 is under the price of 100, so the unlock is refused and nothing is granted.
        Assert.False(Settings.UnlockCharacter(cop));
        Assert.Equal(0, StoreInventory.GetItemBalance(cop.ID));

        // At exactly 100 the unlock succeeds and empties the store, using the 60 stored coins and
        // 40 counted ones.
        Settings.AddCoin(1);
        Assert.True(Settings.UnlockCharacter(cop));
        Assert.Equal(1, StoreInventory.GetItemBalance(cop.ID));
        Assert.Equal(0, StoreInventory.GetItemBalance(Coins));
        // The store ends at 5 after AddCoin(5, true) and a second unlock of the owned cop, so that
        // unlock charged nothing.
        Settings.AddCoin(5, true);
        Assert.True(Settings.UnlockCharacter(cop));
        Assert.Equal(5, StoreInventory.GetItemBalance(Coins));
    }

    [Fact]
    public void TimeCtrl_GiftByTimeThenByPlayCountWithTheirCoinRanges()
    {
        Start();
        // A gift by time once a day; otherwise one after more than 15 plays.
        string dayAgo = DateTime.Now.AddHours(-24.1).Ticks.ToString();
        Assert.True(TimeCtrl.CheckGift());
        Assert.Equal(TimeCtrl.GiftType.TimeCounter, TimeCtrl.CurrentGiftType);
        TimeCtrl.ConsumeGift();
        Assert.False(TimeCtrl.CheckGift());
        Assert.Equal(0, TimeCtrl.ConsumeGift());
        // 15 plays is not more than 15, so no play-count gift is due.
        Settings.SetGiftPlayCounter(15);
        Assert.False(TimeCtrl.CheckGift());

        List<int> byTime = new List<int>(), byPlays = new List<int>();
        // A fixed seed makes the 400 draws of each kind the same on every run.
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < 400; i++)
        {
            // 16 plays passes the threshold; consuming that gift must reset the counter to 0.
            Settings.SetGiftPlayCounter(16);
            Assert.True(TimeCtrl.CheckGift());
            Assert.Equal(TimeCtrl.GiftType.PlayCounter, TimeCtrl.CurrentGiftType);
            byPlays.Add(TimeCtrl.ConsumeGift());
            Assert.Equal(0, Settings.GetGiftPlayCounter());
            // With the counter just reset, backdating the last gift time makes the next due gift a
            // time gift.
            PlayerPrefs.SetString("LastGiftTimeKey", dayAgo);
            Assert.True(TimeCtrl.CheckGift());
            byTime.Add(TimeCtrl.ConsumeGift());
        }
        // Over 400 draws, both ends of the time range must be reached: 75 and 135.
        Assert.Equal((75, 135), (byTime.Min(), byTime.Max()));
        // Enumerable.Range(14, 6) is 14 through 19; each value must appear and no other.
        Assert.Equal(Enumerable.Range(14, 6), byPlays.Distinct().Order());
    }

    [Fact]
    public void SlotMachine_RefusesBelowHundredAndChargesARepeat()
    {
        Start();
        StoreInventory.GiveItem(Coins, 99);
        // The slot machine needs at least 100 coins: 99 is refused, 100 accepted.
        Assert.False(TimeCtrl.CheckWinnerHippo());
        StoreInventory.GiveItem(Coins, 1);
        Assert.True(TimeCtrl.CheckWinnerHippo());
        // The store now holds 200 coins, and owning every character forces the spin to land on one
        // already owned.
        StoreInventory.GiveItem(Coins, 100);
        foreach (VirtualGood good in new StoreAssets().GetGoods().Where(g => g.ItemId.StartsWith("CHARACTER_")))
        {
            StoreInventory.GiveItem(good.ItemId, 1);
        }
        PlayToGameOver();
        int before = Settings.GetCoin();
        Do("click GoButton", "wait 1", "click SlotMachinePanel", "wait 20");
        Character won = Characters.characters.Single(c => c.name == Shown("SpinName"));
        // A repeat still costs 100 coins, and its balance stays 1 rather than rising to 2.
        Assert.Equal(before - 100, StoreInventory.GetItemBalance(Coins));
        Assert.Equal(1, StoreInventory.GetItemBalance(won.ID));
        Assert.Equal(won.ID, Settings.GetActiveCharacter());
    }

    [Fact]
    public void Characters_SortedByCategoryThenIndexWithTheHippoAsDefault()
    {
        Start();
        Do("wait 3", "click PlayButton", "wait 1");
        Character[] all = Characters.characters;
        for (int i = 1; i < all.Length; i++)
        {
            // Strictly ascending by category, then by index, so no two characters share both.
            Assert.True(all[i - 1].category < all[i].category || all[i - 1].category == all[i].category && all[i - 1].index < all[i].index);
        }
        // On a fresh start the hippo is the only unlocked character.
        Assert.Equal(all.Select(c => c.ID == "CHARACTER_HIPPO"), all.Select(c => c.unlocked));
        // An unknown id falls back to the hippo prefab.
        Assert.Equal("CHARACTER_HIPPO", Characters.CharacterPrefabByID("CHARACTER_NONE").GetComponent<Character>().ID);
        // An empty saved active character also gives the hippo.
        PlayerPrefs.SetString("_ACTIVE_CHARACTER_", "");
        Assert.Equal("CHARACTER_HIPPO", Settings.GetActiveCharacter());
        // The fallback does not make the unknown id count as unlocked.
        Assert.False(Settings.IsCharacterUnlocked("CHARACTER_NONE"));
    }
}
