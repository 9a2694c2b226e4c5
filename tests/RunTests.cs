// The run: scoring, rows, seasons, the tutorial, pause, play again and sounds, then the rules they
// rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static GameUnderTest;

public class RunTests
{
    /// <summary>
    /// B is null once the battle scene is gone, as the home-button test relies on.
    /// </summary>
    static BattleController B => BattleController.Instance;

    static void Veteran()
    {
        PlayerPrefs.SetInt("_TutorCountKey_", 3);
        // These counts skip both the tutorial and the experiment runs, which would otherwise add
        // the standing row shown in the EnemiesData test.
        PlayerPrefs.SetInt("_ExperimentPlayCountKey_", 2);
    }

    // A battle past its tutorial and experiment runs, waiting for the first tap.
    static void ToBattle(Action atHome = null, int seed = 1)
    {
        Start(seed, before: Veteran);
        // atHome runs on the home screen before Play, so items or counters given there are in
        // place when the battle loads.
        atHome?.Invoke();
        Do("wait 3", "click PlayButton", "wait 1");
    }

    static EnemyRow Target()
    {
        // The row the hero lands on next is read from the controller's enemies list at
        // targetRowIndex.
        return Field<List<EnemyRow>>(B, "enemies")[Field<int>(B, "targetRowIndex")];
    }

    static bool Fits(bool standing)
    {
        // A standing hero needs slot 3 solid. A lying hero needs slot 1 or 2.
        return standing ? Target().IsSolid(3) : Target().IsSolid(1) || Target().IsSolid(2);
    }

    // Plays as a player would: taps when the hero's shape misses the next landing.
    static void PlayTo(int score, Action each = null)
    {
        // The loop is bounded at 9000 frames and stops early on a fall; the assertion after it
        // then fails if the score was not reached.
        for (int f = 0; f < 9000 && B.GetState() == BattleController.State.PLAYING && B.GetScore() < score; f++)
        {
            Hero h = B.hero;
            // A tap is made only mid-jump and not while rotating, and only when the current shape
            // would miss the target row.
            if (h.GetState() == Hero.State.Jump && !h.IsRotating() && !Fits(h.IsVertical()))
            {
                Do("tap");
            }
            Host.Frame();
            each?.Invoke();
        }
        Assert.True(B.GetScore() >= score);
    }

    static void Fall(Action each = null)
    {
        // No taps are made, so the hero keeps one shape until it misses. The loop gives up after
        // 900 frames.
        for (int f = 0; f < 900 && B.GetState() == BattleController.State.PLAYING; f++)
        {
            Host.Frame();
            each?.Invoke();
        }
    }

    static float JumpSpeed()
    {
        return B.hero.GetComponentsInChildren<Animation>()[0]["Jump2"].speed;
    }

    static string HeroLine()
    {
        return Screen().FirstOrDefault(l => l.StartsWith("[screen] hero"));
    }

    static string Track(Season s)
    {
        // For example, Season.Spring gives "springBgAudioSource".
        return s.ToString().ToLower() + "BgAudioSource";
    }

    static string Slots(EnemiesData.Row r)
    {
        // For example, b1 and b3 solid with offsets 0,0,-1 give "13~00-1". Rows that do not slide
        // get no "~" part.
        return (r.b1 ? "1" : "") + (r.b2 ? "2" : "") + (r.b3 ? "3" : "") + (r.offsets.Any(o => o != 0) ? "~" + string.Join("", r.offsets) : "");
    }

    static List<string> Rows(EnemiesData d, int count, int score)
    {
        // Each Consume advances the data, so repeated calls continue one sequence at the given
        // score.
        return Enumerable.Range(0, count).Select(i => Slots(d.Consume(score))).ToList();
    }

    static object Call(object target, string method)
    {
        // Calls a non-public instance method that takes no arguments.
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
    }

    static SeasonController Seasons => GameObject.Find("Background").GetComponent<SeasonController>();

    [Fact]
    public void Run_ScoresUntilTheHeroFallsAndKeepsTheBest()
    {
        ToBattle();
        Assert.StartsWith("[screen] hero CHARACTER_HIPPO standing", HeroLine());
        float speed = JumpSpeed();
        Do("tap");
        // The first tap turns the standing hero to lying.
        Assert.StartsWith("[screen] hero CHARACTER_HIPPO lying", HeroLine());
        PlayTo(32);
        // By a score of 32 the jump animation runs faster than at the start.
        Assert.True(JumpSpeed() > speed);
        Fall();
        Do("wait 3", "pause");
        string score = Shown("ScoreText"), coins = Shown("CoinText");
        Assert.Equal("BEST " + score, Shown("BestText"));
        Assert.Equal(int.Parse(score), Settings.GetHightScore());
        Assert.True(int.Parse(coins) > 0);
        // The run's coins are saved to the inventory by game over.
        Assert.Equal(int.Parse(coins), StoreInventory.GetItemBalance("currency_coins"));
        Assert.Equal(1, Settings.GetPlayCounter());
        Assert.Equal(1, Settings.GetGiftPlayCounter());
    }

    [Fact]
    public void Rows_OpenFullThenNormalHardAndSlidingRowsCome()
    {
        ToBattle();
        // The battle opens with three full rows.
        Assert.Contains("(solid slots): 123 123 123 ", HeroLine());
        Dictionary<EnemyRow, string> seen = new Dictionary<EnemyRow, string>();
        HashSet<string> landed = new HashSet<string>();
        bool slid = false;
        Do("tap");
        PlayTo(45, () =>
        {
            foreach (EnemyRow r in Field<List<EnemyRow>>(B, "enemies"))
            {
                string s = string.Concat(new[] { 1, 2, 3 }.Where(r.IsSolid));
                // A row whose solid slots change between frames has slid.
                slid |= seen.TryGetValue(r, out string was) && was != s;
                seen[r] = s;
            }
            // From a score of 3 on, the targets are past the opening full rows.
            if (B.GetScore() >= 3)
            {
                landed.Add(string.Concat(new[] { 1, 2, 3 }.Where(Target().IsSolid)));
            }
        });
        Assert.True(slid);
        Assert.Contains("123", landed);
        Assert.True(landed.Count > 2);
        // scoreAddHard2 has grown to at least 40 by the end of the run.
        Assert.True(Field<int>(Field<EnemiesData>(B, "enemiesData"), "scoreAddHard2") >= 40);
    }

    [Fact]
    public void Seasons_ChangeColoursMusicTreesAndCloudsAmongThoseTheCharactersOpen()
    {
        // A second character opens a second season, so two seasons are in play.
        ToBattle(() => StoreInventory.GiveItem("CHARACTER_BILL", 1));
        string order = PlayerPrefs.GetString("UnlockSeasonSeqs");
        Season first = Seasons.GetCurrentSeason();
        Assert.Contains(Track(first), Shown("sounds"));
        Do("tap");
        PlayTo(34);
        Season next = Seasons.GetCurrentSeason();
        // UnlockSeasonSeqs holds season numbers as digits, so order[1] - '0' is the second opened
        // season. Sorting lets either season come first.
        Assert.Equal(new[] { Season.Spring, (Season)(order[1] - '0') }, new[] { first, next }.OrderBy(s => s));
        SeasonData data = Array.Find(Seasons.seasonDataArray, d => d.season == next);
        Assert.Equal(data.bgColor, Camera.main.GetComponent<ColorBackground>().mat.GetColor("_Color"));
        Assert.Contains(Track(next), Shown("sounds"));
        Assert.DoesNotContain(Track(first), Shown("sounds"));
        Assert.True(Active(next + "Tree(Clone)"));
        Assert.All(Field<List<GameObject>>(Seasons.GetComponent<CloudController>(), "clouds"), c => Assert.Equal(data.cloudColor, c.GetComponent<Renderer>().material.GetColor("_Color")));
    }

    [Fact]
    public void Tutorial_PromptsPauseTheFirstRunUntilTouched()
    {
        Start();
        Do("wait 3", "click PlayButton", "wait 1");
        Assert.Equal("Tap to lie down", Shown("TutorLieLabel"));
        string hero = HeroLine();
        Do("wait 2");
        Assert.Equal(hero, HeroLine());
        // With timeScale at 0 the hero and score stay frozen until the panel is touched.
        Assert.Equal(0, Time.timeScale);
        Do("click TutorialPanel", "wait 3");
        Assert.Contains("lying", HeroLine());
        Assert.Equal("Tap to stand up", Shown("TutorStandUpLabel"));
        string score = Shown("ScoreText");
        Do("wait 2");
        Assert.Equal(score, Shown("ScoreText"));
        Do("click TutorialPanel", "wait 2");
        Assert.False(Active("TutorMenu"));
        Assert.True(int.Parse(Shown("ScoreText")) > int.Parse(score));
    }

    [Fact]
    public void Pause_ByBackKeyAppPauseOrPauseButtonUntilResumed()
    {
        ToBattle();
        Do("click PauseButton");
        // Before the first tap the pause button opens nothing.
        Assert.False(Active("PausePanel"));
        Do("tap");
        foreach (string[] way in new[] { new[] { "back", "back" }, new[] { "pause", "click ResumeButton" }, new[] { "click PauseButton", "click ResumeButton" } })
        {
            // Each of the three ways is tried after two more points: the score stays frozen for 2
            // seconds and play resumes at timeScale 1.
            PlayTo(B.GetScore() + 2);
            Do(way[0]);
            string score = Shown("ScoreText");
            Do("wait 2");
            Assert.True(Active("ResumeButton"));
            Assert.Equal(score, Shown("ScoreText"));
            Do(way[1]);
            Assert.False(Active("PausePanel"));
            Assert.Equal(1, Time.timeScale);
        }
        PlayTo(B.GetScore() + 2);
    }

    [Fact]
    public void PlayAgainAndHome_ByButtonsAndBackKey()
    {
        ToBattle();
        Do("tap", "wait 8", "click PlayAgainButton", "wait 1");
        Assert.Equal(BattleController.State.IDLE, B.GetState());
        Assert.Equal("0", Shown("ScoreText"));
        Do("tap", "wait 8", "back", "wait 1");
        // Back at game over goes home without passing through another battle screen.
        Assert.Equal(new[] { "[screen] home" }, Screen().Where(l => l == "[screen] home" || l == "[screen] battle"));
        Do("wait 2", "click PlayButton", "wait 1", "tap", "wait 8", "click HomeButton", "wait 1");
        Assert.Null(B);
        // Three runs were played, so the play counter is 3.
        Assert.Equal(3, Settings.GetPlayCounter());
    }

    [Fact]
    public void Audio_LandingsCoinsAndFallSoundAndAdsPauseTheMusic()
    {
        ToBattle(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                // The incentive counter is raised three times at home, so the video is offered at
                // this run's game over, which the WatchPanel click relies on.
                Screw.Heyzap.IncreaseIncentivizedCounter();
            }
        });
        HashSet<string> heard = new HashSet<string>();
        Action listen = () => heard.UnionWith(Shown("sounds").Split(", "));
        Do("tap");
        PlayTo(32, listen);
        // Spring follows spring at the first season change: the faded track comes back at full volume.
        Assert.Equal(1, GameObject.Find(Track(Season.Spring)).GetComponent<AudioSource>().volume);
        Fall(listen);
        Assert.Superset(new HashSet<string> { "jumpAudioSource", "jumpAudio2Source", "coinAudioSource", "fallAudioSource" }, heard);
        Do("wait 3");
        // The stand-in's ad plays at once, so the music is read as the ad's audio starts.
        bool music = true;
        // The listener records whether any season track is playing at the moment the ad's audio
        // starts.
        EventManager.StartListening("AD_AUDIO_START", p => music = Shown("sounds").Contains("BgAudioSource"));
        Do("click WatchPanel");
        Assert.True(Printed("[ads] HZIncentivizedAd state: audio_starting"));
        Assert.False(music);
        // After the ad, the spring track plays again.
        Assert.Contains(Track(Season.Spring), Shown("sounds"));
    }

    [Fact]
    public void EnemiesData_OpensWithFullRowsAndTutorOrExperimentAddsAStandingRow()
    {
        Start();
        List<string> plain = Rows(new EnemiesData(false, false), 406, 5);
        // The first six rows are full.
        Assert.All(plain.Take(6), r => Assert.Equal("123", r));
        // Even-index rows always have a solid slot; the regex fails on an empty row, so odd rows
        // may be empty.
        Assert.All(plain.Where((r, i) => i % 2 == 0), r => Assert.Matches("^[123]+$", r));
        Assert.Contains(plain.Skip(6), r => r != "123");
        foreach (EnemiesData d in new[] { new EnemiesData(true, false), new EnemiesData(false, true) })
        {
            List<string> rows = Rows(d, 16, 0);
            // A tutorial or experiment run puts a standing-only row at index 6, and all its other
            // 15 rows are full.
            Assert.Equal("3", rows[6]);
            Assert.Equal(15, rows.Count(r => r == "123"));
        }
    }

    [Fact]
    public void EnemiesData_HardRowsAlternateAndSlidingRowsComePastTheirScore()
    {
        Start();
        EnemiesData hard = new EnemiesData(false, false);
        // Six rows at score 0 get past the full opening rows.
        Rows(hard, 6, 0);
        List<string> h = Rows(hard, 6, 40);
        // At score 40 each even row is a hard row: one of "1", "12" or "3".
        Assert.All(new[] { h[0], h[2], h[4] }, r => Assert.Contains(r, new[] { "1", "12", "3" }));
        bool[] standing = { h[0] == "3", h[2] == "3", h[4] == "3" };
        // Whether an even row is a standing row flips between one hard row and the next.
        Assert.Equal(new[] { standing[0], !standing[0], standing[0] }, standing);
        EnemiesData d = new EnemiesData(true, false);
        Rows(d, 16, 0);
        // No row slides at score 25. From 26 on, exactly three sliding patterns appear, and only
        // on even rows.
        Assert.DoesNotContain(Rows(d, 200, 25), r => r.Contains('~'));
        List<string> later = Rows(d, 400, 26);
        List<string> sliding = later.Where(r => r.Contains('~')).Distinct().ToList();
        Assert.Equal(new[] { "13~00-1", "2~010", "3~00-1" }, sliding.OrderBy(r => r));
        Assert.All(later.Where((r, i) => i % 2 == 1), r => Assert.DoesNotContain('~', r));
    }

    [Fact]
    public void EnemyRow_SlidesOnlyItsMovingBrickOneSlot()
    {
        ToBattle();
        Func<Enemy> brick = () => Pool.Instance.GetObject(EntityType.Enemy).GetComponent<Enemy>();
        // This row's only brick moves one slot right (offset +1), so it has no static brick.
        EnemyRow right = new EnemyRow(new Vector3(0, 0, 40)) { E2 = brick(), offsets = new[] { 0, 1, 0 } };
        Enemy moving = right.E2, still = brick(), back = brick();
        EnemyRow left = new EnemyRow(new Vector3(0, 0, 50)) { E1 = still, E3 = back, offsets = new[] { 0, 0, -1 } };
        Assert.Null(right.GetStaticEnemy());
        Assert.Same(still, left.GetStaticEnemy());
        right.UpdateOffsets();
        left.UpdateOffsets();
        // After UpdateOffsets each moving brick sits in its new slot: E2 moves to E3, and E3 moves
        // to E2.
        Assert.Equal(new[] { null, null, moving }, new[] { right.E1, right.E2, right.E3 });
        Assert.Equal(new[] { still, back, null }, new[] { left.E1, left.E2, left.E3 });
        Do("wait 1");
        // After a second, each moved brick has reached its new slot's x to three decimals.
        Assert.Equal(right.GetPos(3).x, moving.transform.position.x, 3);
        Assert.Equal(left.GetPos(2).x, back.transform.position.x, 3);
    }

    [Fact]
    public void Hero_LandsWhereItsShapeFitsFallsWhereNotAndSpeedsUpInCappedSteps()
    {
        ToBattle();
        Hero h = B.hero;
        float speed = JumpSpeed();
        // bonus rescales the rise in jump speed, so one step reads as 0.1125.
        Func<float> bonus = () => 4.5f * (JumpSpeed() / speed - 1);
        h.OnBonusScore(50);
        // A bonus before the first tap has no effect.
        Assert.Equal(0, bonus());
        Do("tap");
        PlayTo(20);
        h.OnBonusScore(9);
        Assert.Equal(0, bonus(), 0.001);
        h.OnBonusScore(1);
        // A bonus of 9 gives no step, and 1 more, 10 in all, gives one step.
        Assert.Equal(0.1125, bonus(), 0.001);
        for (int i = 0; i < 6; i++)
        {
            h.OnBonusScore(11);
        }
        // Six more bonuses of 11 would make seven steps (0.7875) if uncapped. The result, 0.675,
        // is six steps, the cap.
        Assert.Equal(0.675, bonus(), 0.001);
        Fall();
        Assert.Equal(Hero.State.Die, h.GetState());
        Assert.False(Fits(h.IsVertical()));
    }

    [Fact]
    public void Items_OneDrawInElevenAndAnEmptySlidingRowDrawsOneSooner()
    {
        ToBattle();
        List<bool> batch = Field<List<bool>>(B, "itemsData");
        batch.Clear();
        // After Clear, the draws refill in batches of 11, each with exactly one true.
        List<bool> draws = Enumerable.Range(0, 22).Select(i => (bool)Call(B, "ConsumeItem")).ToList();
        Assert.Single(draws.Take(11), d => d);
        Assert.Single(draws.Skip(11), d => d);
        // A sliding row that gets no item drops one false from the batch.
        batch.Clear();
        bool first = (bool)Call(B, "ConsumeItem");
        Call(B, "DecreaseFalseItem");
        // One draw leaves 10 in the batch, and DecreaseFalseItem removes a false, leaving 9. The
        // single true is either in the batch or was drawn.
        Assert.Equal(9, batch.Count);
        Assert.Equal(1, batch.Count(d => d) + (first ? 1 : 0));
    }

    [Fact]
    public void Tutorial_ShowsInTheFirstThreeRunsAndWhenStartedFromHowToPlay()
    {
        Start();
        Do("wait 3");
        List<bool> shown = new List<bool>();
        for (int run = 0; run < 6; run++)
        {
            // Only run index 4 is started as if from How to Play.
            TimeCtrl.IsStartBattleFromTutor = run == 4;
            Application.LoadLevel(1);
            Host.Frame();
            shown.Add(B.GetComponent<TutorCtrl>().IsPrepareShow);
        }
        // The tutorial shows in the first three runs and in run 4. Run 5 shows none, and the flag
        // is cleared once used.
        Assert.Equal(new[] { true, true, true, false, true, false }, shown);
        Assert.False(TimeCtrl.IsStartBattleFromTutor);
    }

    [Fact]
    public void Seasons_OneOpensPerCharacterAndANewCharacterStartsInTheNewestSeason()
    {
        Start();
        Do("wait 3", "click PlayButton", "wait 1");
        string order = PlayerPrefs.GetString("UnlockSeasonSeqs");
        // The unlock order is a permutation of seasons 1 to 4 that starts with 1, spring.
        Assert.Equal("1234", string.Concat(order.OrderBy(c => c)));
        Assert.Equal('1', order[0]);
        Assert.Equal(Season.Spring, Seasons.GetCurrentSeason());
        string[] ids = { "CHARACTER_BILL", "CHARACTER_BUDDHA", "CHARACTER_BUNNY", "CHARACTER_COP" };
        for (int n = 2; n <= 5; n++)
        {
            StoreInventory.GiveItem(ids[n - 2], 1);
            // Each new character, flagged through UnlockNewChar, opens the next season in the
            // order, and the battle starts in that season.
            TimeCtrl.UnlockNewChar = true;
            Application.LoadLevel(1);
            Do("wait 0.1");
            if (n < 5)
            {
                Assert.Equal((Season)(order[n - 1] - '0'), Seasons.GetCurrentSeason());
            }
            // The flag is cleared for the characters that open a season. The fifth finds all
            // seasons open, and the flag stays set.
            Assert.Equal(n == 5, TimeCtrl.UnlockNewChar);
        }
    }

    [Fact]
    public void Pool_ReusesReleasedObjectsAndGrowsWhenEmpty()
    {
        Start();
        PoolDict pools = new PoolDict();
        // The pool starts with one object and grows when it is empty.
        pools.CreatePool(EntityType.Enemy, Example.Assets.Brick, 1, null);
        GameObject a = pools.GetObject(EntityType.Enemy), b = pools.GetObject(EntityType.Enemy);
        Assert.NotSame(a, b);
        Assert.True(a.activeInHierarchy && b.activeInHierarchy);
        b.transform.position = new Vector3(3, 0, 9);
        pools.ReleaseObject(b);
        pools.ReleaseObject(a);
        Assert.False(b.activeInHierarchy);
        // A released object is deactivated and moved back to the origin.
        Assert.Equal(Vector3.zero, b.transform.position);
        // Objects come back in the order they were released: b first, then a.
        Assert.Same(b, pools.GetObject(EntityType.Enemy));
        Assert.Same(a, pools.GetObject(EntityType.Enemy));
        // A type without a pool gives null.
        Assert.Null(pools.GetObject(EntityType.Item));
        GameObject stranger = new GameObject("Stranger");
        pools.ReleaseObject(stranger);
        // An object that was never taken from the pool is left untouched.
        Assert.True(stranger.activeInHierarchy);
        // Creating a second pool for the same type throws.
        Assert.Throws<ArgumentException>(() => pools.CreatePool(EntityType.Enemy, Example.Assets.Brick, 0, null));
    }

    [Fact]
    public void Clouds_LoadAllSixModelsInAnOrderThatVariesWithTheSeed()
    {
        List<string> orders = new List<string>();
        foreach (int seed in new[] { 1, 2 })
        {
            Start(seed);
            Do("wait 3");
            // name[7] is the character right after "Cloud_0", the model number.
            orders.Add(string.Concat(Field<List<GameObject>>(GameObject.Find("HomeRoot").GetComponent<HomeController>(), "clouds").Select(c => c.name[7])));
            Do("click PlayButton", "wait 1");
            orders.Add(string.Concat(Field<List<GameObject>>(Seasons.GetComponent<CloudController>(), "clouds").Select(c => c.name[7])));
        }
        Assert.All(orders, o => Assert.Equal("123456", string.Concat(o.OrderBy(c => c))));
        // Each list holds all six models, and each screen's order differs between seeds 1 and 2.
        Assert.NotEqual(orders[0], orders[2]);
        Assert.NotEqual(orders[1], orders[3]);
    }
}
