using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static HostRun;

// Die, restart and revive (issue 11): falling off the ground ends the run and opens GameEndWindow's fail page;
// restart rebuilds the stage, the rewarded ad revives the player at the section's anchor.
public class DeathTests
{
    const string Play = "click MainWindow/main/touchBeginLoader\nframes 30\n";
    // Off the right side of the start bridge, then the second after the fall.
    const string Die = "drag 375 600 700 600 100\nrelease\nframes 60\n";

    [Fact]
    public void DyingOpensTheFailPageAndBothRestartButtonsRebuildTheStage()
    {
        string output = HostRun.Run(Play + Die + "click GameEndWindow/restartBtn\nframes 60\n" + Play + Die +
                                    "press restartButton\nframes 60\nquit\n");
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("[Host]", output);
        Assert.Contains("player dead", Step(output, "drag"));
        Assert.Contains("GameEndWindow [Window] state=1 isGoldLevel=0(no)", Step(output, "frames 60"));
        foreach (string restart in new[] { Step(output, "click GameEndWindow/restartBtn"), Step(output, "press restartButton") })
        {
            Assert.Contains("LevelObj level_1_1(Clone) level :1 - 0", restart);
            Assert.Contains("MainWindow [Window] pageCtr=0", restart);
            Assert.DoesNotContain("GameEndWindow [Window]", restart);
        }
        Assert.Contains("DoBirthEnemy 0", Step(output, "frames 60", 1));
        // The rebuilt stage is played and lost again.
        Assert.Contains("player dead", Step(output, "drag", 1));
        Assert.Contains("GameEndWindow [Window] state=1", Step(output, "frames 60", 2));
    }

    [Fact]
    public void TheRewardedAdRevivesThePlayerAtTheSectionAnchor()
    {
        string output = HostRun.Run(Play + Die + "click GameEndWindow/continueBtn\nframes 60\n" + Die + "quit\n");
        Assert.DoesNotContain("Exception", output);
        string ad = Step(output, "click GameEndWindow/continueBtn");
        Assert.Contains("[Android] android.app.Activity.ShowVideoAd()", ad);
        Assert.Contains("GameEndWindow [Window] state=1", ad);
        // VideoCallBack("success") came a frame later; half a second on the game runs again from section 0's anchor.
        string revived = Step(output, "frames 60", 1);
        Assert.Contains("PLAYER MOVE", revived);
        Assert.Contains("curLevelIndex:0", revived);
        Assert.Contains("MainWindow [Window] pageCtr=1", revived);
        Assert.DoesNotContain("GameEndWindow [Window]", revived);
        Assert.Contains("player dead", Step(output, "drag", 1));
    }

    [Theory]
    [InlineData("1000,1|", "\"Level 1\"", "isGoldLevel=0(no)", "1000,1|")]
    [InlineData("1000,5|", "\"Level 5\"", "isGoldLevel=1(yes)", "1000,6|")]
    public void AGoldStageCountsAsPassedOnTheFailPage(string save, string level, string page, string saved)
    {
        string dir = Seed(save);
        string output = HostRun.Run(Play + Die + "quit\n", dir);
        string screen = output.Substring(output.LastIndexOf("--- screen ---"));
        Assert.Contains("GameEndWindow [Window] state=1 " + page, screen);
        Assert.Contains("levelFailTxt [TextField] " + level, screen);
        Assert.Contains(saved, File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
    }
}
