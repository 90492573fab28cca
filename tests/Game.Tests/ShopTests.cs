using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
    // The screen and log printed after one host command (up to the next one).
    static string After(string output, string command, int nth = 0)
    {
        int start = -1;
        for (int i = 0; i <= nth; i++)
        {
            start = output.IndexOf("> " + command + "\n", start + 1);
        }
        Assert.True(start >= 0, command);
        int end = output.IndexOf("\n> ", start + 2);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }

    static string Saved(string dir, string key)
    {
        return Regex.Match(File.ReadAllText(Path.Combine(dir, "playerprefs.json")), key + @"\\"",\\""value\\"":\\""([^\\]*)").Groups[1].Value;
    }

    [Fact]
    public void BuyingASkinTakesItsPriceSavesItAndDressesThePlayer()
    {
        string dir = HostRun.NewDataDir();
        // `press` finds an active scene object by path: "no active object" tells that the player wears no such skin model.
        string output = HostRun.Run("click MainWindow/main/shopBtn\nclick SkinWindow/skinBtn\nclick SkinWindow/itemList/2\n"
            + "click SkinWindow/unlockBtn\npress roleNode/3\nclick SkinWindow/closeBtn\npress roleNode/3\npress roleNode/2\nquit\n", dir);
        Assert.DoesNotMatch(@"> click[^\n]*\n(\[[^\n]*\n)*\[Host\]", output);
        Assert.Matches(@"goldBtn \[Button\] ""900000""(?s).*#1 \[Button\] selected state=3", After(output, "click SkinWindow/skinBtn"));
        Assert.Matches(@"#2 \[Button\] selected state=1(?s).*unlockBtn \[Button\] ""500""", After(output, "click SkinWindow/itemList/2"));
        Assert.Matches(@"SkinWindow \[Window\](?s).*goldBtn \[Button\] ""899500"".*#1 \[Button\] state=2.*#2 \[Button\] selected state=3",
            After(output, "click SkinWindow/unlockBtn"));
        Assert.Contains("no active object roleNode/3", After(output, "press roleNode/3"));
        Assert.DoesNotContain("SkinWindow [Window]", After(output, "click SkinWindow/closeBtn"));
        string worn = output.Substring(output.IndexOf("> click SkinWindow/closeBtn"));
        Assert.DoesNotContain("no active object roleNode/3", worn);
        Assert.Contains("no active object roleNode/2", worn);
        Assert.Matches(@"(^|\|)1012,3\|", Saved(dir, "intData"));
        Assert.Matches(@"(^|\|)1001,899500\|", Saved(dir, "intData"));
        Assert.Matches(@"(^|\|)3,1\|", Saved(dir, "unlockSkin"));
    }

    [Fact]
    public void ShortGoldBuysNothingStageLockedWeaponsStayLockedAndTheAdBuysAMotion()
    {
        string dir = HostRun.NewDataDir();
        // 100 gold, weapons 1 and 2 unlocked (2 in use by the debug default), on stage 1.
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), "{\"isFirstLaunch\":0,\"999999_allcfg_raw\":\"{\\\"list\\\":["
            + "{\\\"key\\\":\\\"intData\\\",\\\"value\\\":\\\"1001,100|\\\"},{\\\"key\\\":\\\"unlockWeapoin\\\",\\\"value\\\":\\\"1,1|2,1|\\\"}]}\"}");
        string output = HostRun.Run("click MainWindow/main/shopBtn\nclick SkinWindow/itemList/2\nclick SkinWindow/skinBtn\n"
            + "click SkinWindow/itemList/2\nclick SkinWindow/unlockBtn\nclick SkinWindow/motionBtn\nclick SkinWindow/itemList/1\n"
            + "click SkinWindow/adBtn\nclick SkinWindow/closeBtn\nquit\n", dir);
        Assert.DoesNotContain("[Host]", output);
        // Weapon 3 unlocks at stage 6: it shows that, stays locked and is not equipped.
        Assert.Matches(@"#1 \[Button\] state=3 select=1(?s).*#2 \[Button\] selected state=1.*unlockTxt \[TextField\] ""第 6 关解锁""",
            After(output, "click SkinWindow/itemList/2"));
        // Skin 3 costs 500: the gold shows red, and the unlock button takes nothing and unlocks nothing.
        Assert.Matches(@"goldRed=1(?s).*unlockBtn \[Button\] ""500""", After(output, "click SkinWindow/itemList/2", 1));
        Assert.Matches(@"goldRed=1(?s).*goldBtn \[Button\] ""100"".*#1 \[Button\] state=3.*#2 \[Button\] selected state=1.*unlockBtn \[Button\] ""500""",
            After(output, "click SkinWindow/unlockBtn"));
        // Motion 2: its price and the ad page; the rewarded ad unlocks and equips it for no gold.
        Assert.Matches(@"showAD=1(?s).*#1 \[Button\] selected state=1.*unlockBtn \[Button\] ""200""",
            After(output, "click SkinWindow/itemList/1"));
        Assert.Matches(@"ShowVideoAd(?s).*showAD=0.*goldBtn \[Button\] ""100"".*#0 \[Button\] state=2.*#1 \[Button\] selected state=3",
            After(output, "click SkinWindow/adBtn"));
        Assert.Matches(@"(^|\|)1001,100\|", Saved(dir, "intData"));
        Assert.Matches(@"(^|\|)1012,2\|", Saved(dir, "intData"));
        Assert.Matches(@"(^|\|)1013,2\|", Saved(dir, "intData"));
        Assert.Matches(@"(^|\|)1014,2\|", Saved(dir, "intData"));
        Assert.Equal("2,1|", Saved(dir, "unlockSkin"));
        Assert.Matches(@"(^|\|)2,1\|", Saved(dir, "unlockMotion"));
    }
}
