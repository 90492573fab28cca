using Xunit;

public class BootTests
{
    [Fact]
    public void BootOpensMainWindowOnStageOne()
    {
        string output = HostRun.Run("");
        Assert.DoesNotContain("Exception", output);
        // The windows in layer order, stage 1 current on the level path, and its first section built.
        Assert.Matches(@"(?s)^.*MainWindow \[Window\].*level1Btn \[Button\] status=2.*goldBtn.*greenCoin1Btn.*OverWindow \[Window\].*CommonWindow \[Window\]", output);
        Assert.Contains("LevelObj level_1_1(Clone) level :1 - 0", output);
    }
}
