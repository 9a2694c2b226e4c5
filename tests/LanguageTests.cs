// Languages, notifications and back on home, then the localization and notification rules.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameUnderTest;

public class LanguageTests
{
    /// <summary>
    /// Every gift notification uses id 1; this prefix ends just before its delay in seconds.
    /// </summary>
    const string Schedule = "[device] com.mellalin.screw.notification.Notification.schedule(1, ";
    /// <summary>
    /// The share link is built from GameConfig.APP_ID.
    /// </summary>
    const string Link = "https://play.google.com/store/apps/details?id=" + GameConfig.APP_ID;

    [Fact]
    public void Languages_SystemLanguageAndMenuPickImagesAndMessages()
    {
        // A gift taken an hour ago leaves a countdown running, so the pause schedules the gift
        // message in the system language.
        Start(language: SystemLanguage.French, before: () => GiftTaken(1));
        // The two TutorialPanel clicks get past the first-run tutorial, and the run ends during
        // the wait of 8 seconds.
        Do("wait 3", "pause", "resume", "click PlayButton", "wait 1", "click TutorialPanel", "wait 3", "click TutorialPanel", "wait 8");
        Assert.True(Printed("Votre cadeau gratuit est prêt !"));
        Assert.Equal("PLAY_AGAIN_French", Shown("PlayAgainLabel"));
        // The menu pick of Japanese overrides the system language for both the notification text
        // and the label sprite.
        Do("click HomeButton", "wait 3", "click Japanese", "pause", "resume", "click PlayButton", "wait 1");
        Assert.True(Printed("無料ギフトの準備ができました！"));
        Assert.Equal("PLAY_AGAIN_Japanese", SpriteOf("PlayAgainLabel"));
        // The pick outlasts the next return home.
        Do("click TutorialPanel", "wait 3", "click TutorialPanel", "wait 8", "click HomeButton", "wait 3");
        // The log is cleared so only the pause after the second trip home is checked.
        Host.Printed.Clear();
        Do("pause");
        Assert.True(Printed("無料ギフトの準備ができました！"));
    }

    [Fact]
    public void Notifications_PauseSchedulesTheGiftMessageAndResumeCancelsIt()
    {
        Start(before: () => GiftTaken(1));
        Do("wait 3", "pause");
        // A gift taken one hour ago leaves 23 hours, which is 82800 seconds. The range allows up
        // to 10 seconds of run time before the pause.
        Assert.InRange(ScheduledSeconds(), 82790, 82800);
        Assert.True(Printed(", Your free gift is ready!, notification)"));
        Assert.False(Printed("Notification.cancel"));
        Do("resume");
        // Resuming cancels notification id 1.
        Assert.True(Printed("[device] com.mellalin.screw.notification.Notification.cancel(1)"));
    }

    // Through the example's program: once the activity is finished it ends, with the app pause.
    [Fact]
    public void BackOnHome_SchedulesTheNotificationThenFinishes()
    {
        Start(before: () => GiftTaken(1));
        RunExample("wait 3\nback\nwait 1\nscreen\n", "--data", Application.persistentDataPath);
        // The schedule line must come before finishActivity, and a second one must follow right
        // after it.
        int scheduled = Host.Printed.FindIndex(l => l.StartsWith(Schedule));
        int finished = Host.Printed.IndexOf("[device] com.mellalin.screw.utils.Utils.finishActivity()");
        Assert.InRange(scheduled, 0, finished - 1);
        Assert.StartsWith(Schedule, Host.Printed[finished + 1]);
        // No screen line is printed, since the program ended before its screen command.
        Assert.False(Printed("[screen]"));
    }

    // No gift taken yet, or the day already over: no countdown, nothing scheduled.
    [Fact]
    public void Notifications_NotScheduledWithoutARunningCountdown()
    {
        // No LastGiftTimeKey is stored, so there is no countdown to schedule.
        Start();
        Do("wait 3", "pause", "resume");
        Assert.False(Printed(Schedule));
        // A gift taken 25 hours ago is past the 23-hour case above, so again nothing is scheduled.
        Start(before: () => GiftTaken(25));
        Do("wait 3", "pause");
        Assert.False(Printed(Schedule));
    }

    // Chinese variants fold to Chinese; with no Chinese in the sources, images, layout and messages
    // use the default language.
    [Fact]
    public void Localize_FoldsChineseAndFallsBackToTheDefaultLanguage()
    {
        Start(language: SystemLanguage.ChineseSimplified, before: () => GiftTaken(1));
        Assert.Equal(SystemLanguage.Chinese, Localizer.Language);
        Do("wait 3", "pause", "resume", "click PlayButton", "wait 1");
        Assert.True(Printed(", Your free gift is ready!, "));
        Assert.Equal("PLAY_AGAIN_English", SpriteOf("PlayAgainLabel"));
        // The default language's layout puts both labels at x = 264.
        Assert.Equal(264, GameObject.Find("PlayAgainLabel").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(264, GameObject.Find("ToGoLabel").GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void ShareMessage_FillsPlaceholdersAndFallsBackToEnglish()
    {
        Start(language: SystemLanguage.Korean);
        // Korean gets the English text, with 42 filled in where the score goes.
        Assert.Equal("I scored 42 in #HighScore! " + Link, ShareMessage.GetShareMessage(42));
        Do("wait 3", "click Japanese");
        Assert.Equal("#HighScoreで7点を取った！ " + Link, ShareMessage.GetShareMessage(7));
    }

    static void GiftTaken(int hoursAgo)
    {
        // The time is stored as a string of local-time ticks, shifted back by the given hours.
        PlayerPrefs.SetString("LastGiftTimeKey", DateTime.Now.AddHours(-hoursAgo).Ticks.ToString());
    }

    static int ScheduledSeconds()
    {
        string line = Host.Printed.Find(l => l.StartsWith(Schedule));
        // Group 1 is the second argument of the schedule call, the delay in seconds.
        return int.Parse(Regex.Match(line, @"schedule\(1, (\d+),").Groups[1].Value);
    }

    static string SpriteOf(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite.name;
    }
}
