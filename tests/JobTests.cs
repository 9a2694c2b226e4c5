// One short test a job of shared/DESIGN.md "The jobs", each started as the game starts.
using UnityEngine;
using Xunit;
using static Game;

public class JobTests
{
    [Fact]
    public void Run_ScoresUntilTheHeroFallsAndKeepsTheBest()
    {
        Start();
        Do("wait 3", "click PlayButton", "wait 1", "click TutorialPanel", "wait 3", "click TutorialPanel", "wait 8");
        Assert.Equal("BEST " + Shown("ScoreText"), Shown("BestText"));
        Assert.True(int.Parse(Shown("ScoreText")) > 0);
        Assert.Equal(int.Parse(Shown("ScoreText")), Settings.GetHightScore());
    }
}
