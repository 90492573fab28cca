using System;
using System.Collections.Generic;
using System.Linq;
using Data.Containers;
using FairyGUI;
using UnityEngine;
using Xunit;
using static HostRun;

// SlotWindow, GameData and GRoot are shared singletons: the rule tests run in the UI collection.
[Collection("UI")]
public class SlotTests
{
    // What the host printed for one command.
    [Fact]
    public void CoinSpinTakesTheCostAndPaysTheTier()
    {
        // The debug panel gives 4 green coins and forces tier 2 (t_slotReward 2: 5 coins).
        string output = HostRun.Run("hold MainWindow/main/settingBtn 1.5\nclick SettingWindow/closeBtn\n"
            + "type MainWindow/debugComp/itemList/2/valueInTxt 4\ntype MainWindow/debugComp/itemList/4/valueInTxt 2\n"
            + "click MainWindow/debugComp/okBtn\nclick MainWindow/greenCoin1Btn\nclick SlotWindow/slotScroll/spinBtn\n"
            + "frames 30\nframes 270\nquit\n");
        Assert.Matches(@"spinBtn \[Button\]\n(.*\n)*\s*coinBtn \[Button\] ""4""\n(.*\n)*\s*remainCountTxt \[TextField\] ""5/5""\n"
            + @"\s*remainTimeTxt \[TextField\] ""Free Spin: \d\d:\d\d:\d\d""", Step(output, "click MainWindow/greenCoin1Btn"));
        Assert.Matches(@"spinBtn \[Button\] disabled\n(.*\n)*\s*coinBtn \[Button\] ""1""", Step(output, "click SlotWindow/slotScroll/spinBtn"));
        Assert.Matches(@"iconLoader \[Loader\] ui://Slot/slot_icon_\d_blur", Step(output, "frames 30"));
        string end = Step(output, "frames 270");
        Assert.Contains("slot 获得绿币：5", end);
        Assert.Matches(@"spinBtn \[Button\]\n(.*\n)*\s*coinBtn \[Button\] ""6""", end);
    }

    [Fact]
    public void ClosingDuringThePayoutStillPaysTheWin()
    {
        // 30 green coins and tier 3 (10 coins); the window closes while the won coins fly, then opens again.
        string output = HostRun.Run("hold MainWindow/main/settingBtn 1.5\nclick SettingWindow/closeBtn\n"
            + "type MainWindow/debugComp/itemList/2/valueInTxt 30\ntype MainWindow/debugComp/itemList/4/valueInTxt 3\n"
            + "click MainWindow/debugComp/okBtn\nclick MainWindow/greenCoin1Btn\nclick SlotWindow/slotScroll/spinBtn\n"
            + "frames 190\nclick SlotWindow/slotScroll/closeBtn\nframes 60\nclick MainWindow/greenCoin1Btn\nquit\n");
        Assert.Matches(@"coinBtn \[Button\] ""37""", Step(output, "click MainWindow/greenCoin1Btn", 1));
        Assert.DoesNotContain("Exception", output);
    }

    static SlotWindow Open(int coins, int freeSpins)
    {
        GameDataManager.Instance.loadAll(Resources.Load<TextAsset>("Data/data").bytes);
        if (GRoot.inst.GetChild("UILayer") == null)
        {
            UIManager.Singleton.Init();
        }
        UIManager.Singleton.CloseWindow(typeof(SlotWindow));
        // The flying coins come from the Main package, which MainWindow loads in the game.
        UIManager.Singleton.LoadPackage(WinResConfig.GreenCoinItem.package);
        if (DebugTool.Singleton == null)
        {
            new GameObject("DebugTool").AddComponent<DebugTool>();
        }
        GameData.Singleton.greenCoin = coins;
        GameData.Singleton.remainFreeSpinCount = freeSpins;
        return (SlotWindow)UIManager.Singleton.OpenWindow("SlotWindow", UILayer.HUD);
    }

    // The rewarded ad answers through the Launch object at the next frame; Launch's Start (the boot) is kept off.
    static void AdSpin(SlotWindow win)
    {
        new GameObject("Launch").AddComponent<Launch>().enabled = false;
        win.AdSpin();
        Frames(2);
    }

    static void Close()
    {
        UnityEngine.Object.DestroyImmediate(GameObject.Find("Launch"));
        UIManager.Singleton.CloseWindow(typeof(SlotWindow));
    }

    static GObject Get(SlotWindow win, string name) => win.contentPane.GetChild("slotScroll").asCom.GetChild(name);

    // Runs frames until an ad burst is over; returns the texts that the burst counter showed.
    static List<string> RunBurst(SlotWindow win)
    {
        var counts = new List<string> { Get(win, "spinCountTxt").text };
        for (int i = 0; i < 3000 && (counts.Count == 1 || counts[^1] != "5"); i++)
        {
            EngineLoop.Frame(1f / 60);
            if (Get(win, "spinCountTxt").text != counts[^1])
            {
                counts.Add(Get(win, "spinCountTxt").text);
            }
        }
        return counts;
    }

    [Fact]
    public void SpinButtonNeedsTheCostAndStaysOffAfterASpin()
    {
        SlotWindow win = Open(2, 5);
        Assert.False(Get(win, "spinBtn").enabled);
        GameData.Singleton.greenCoin = 4;
        Assert.True(Get(win, "spinBtn").enabled);
        // A losing spin leaves 1 coin: the button must not come back on when the reels stop.
        DebugTool.Singleton.testRewardId = 0;
        win.CoinSpin();
        Assert.Equal((1, false), (GameData.Singleton.greenCoin, Get(win, "spinBtn").enabled));
        Frames(300);
        Assert.Equal((1, false, true), (GameData.Singleton.greenCoin, Get(win, "spinBtn").enabled, Get(win, "adSpinBtn").enabled));
        Close();
    }

    [Fact]
    public void PayoutIsCappedByTheCoinsNeededAndInABurstByThePool()
    {
        SlotWindow win = Open(0, 5);
        int[] Tiers() => Enumerable.Range(0, 400).Select(_ => win.CalulateReward()).Distinct().OrderBy(t => t).ToArray();
        // t_anything 7: 80 coins for an exchange; tiers pay 1, 5 and 10 coins.
        foreach (var (coins, top) in new[] { (0, 3), (75, 2), (79, 1), (80, 0) })
        {
            GameData.Singleton.greenCoin = coins;
            Assert.Equal(Enumerable.Range(0, top + 1), Tiers());
        }
        // During an ad burst the pool that coin spins paid in caps the win as well.
        GameData.Singleton.greenCoin = 0;
        GameData.Singleton.freeSpinCoinPool = 4;
        AdSpin(win);
        Assert.Equal(new[] { 0, 1 }, Tiers());
        RunBurst(win);
        Assert.Equal(4, GameData.Singleton.greenCoin + GameData.Singleton.freeSpinCoinPool);
        Close();
    }

    [Fact]
    public void AdSpinRunsABurstPaidFromThePoolAndUsesOneFreeSpin()
    {
        SlotWindow win = Open(0, 1);
        GameData.Singleton.freeSpinCoinPool = 10;
        AdSpin(win);
        Assert.Equal((0, false, false), (GameData.Singleton.remainFreeSpinCount, Get(win, "adSpinBtn").enabled, Get(win, "spinBtn").enabled));
        // ConstDef.MAX_PER_SPIN_FREE_COUNT spins run one after another; the counter shows the spins left.
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "5" }, RunBurst(win));
        Assert.Equal(10, GameData.Singleton.greenCoin + GameData.Singleton.freeSpinCoinPool);
        Assert.Equal(("0/5", false), (Get(win, "remainCountTxt").text, Get(win, "adSpinBtn").enabled));
        Close();
    }

    [Fact]
    public void FreeSpinsComeBackToTheMaximumOnANewDay()
    {
        SlotWindow win = Open(0, 0);
        GameData.Singleton.stringdata ??= new Dictionary<int, string>();
        // Before midnight nothing changes.
        win.UpadteRemainTime();
        Assert.Equal(("0/5", false), (Get(win, "remainCountTxt").text, Get(win, "adSpinBtn").enabled));
        // Midnight passes with the window open: the day marker is yesterday's.
        GameData.Singleton.SetValue((int)EVENT.TIME_LAST_DATA, DateTime.Now.AddDays(-1).ToFileTimeUtc().ToString());
        win.endTime = DateTime.Now.AddSeconds(-1);
        win.UpadteRemainTime();
        Assert.Equal(GameData.Singleton.maxFreeSpinCount, GameData.Singleton.remainFreeSpinCount);
        Assert.Equal(("5/5", true), (Get(win, "remainCountTxt").text, Get(win, "adSpinBtn").enabled));
        Close();
    }

    [Fact]
    public void AReelRollingUpwardStopsOnARow()
    {
        SlotWindow win = Open(0, 0);
        var table = (SlotTableComp)typeof(SlotWindow).GetField("table", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(win);
        SlotColumnComp column = table.items[0];
        column.SetSlotConfig(new SlotConfig { isMoveToDown = false });
        column.StartRoll();
        Frames(40);
        column.Stop();
        for (int i = 0; i < 600 && column.state != SlotColumnState.end; i++)
        {
            EngineLoop.Frame(1f / 60);
        }
        // Rows are 100 high with a gap of 10: the reel comes to rest on a row.
        Assert.Equal(SlotColumnState.end, column.state);
        Assert.InRange((column.scroll.posY + 0.5f) % 110, 0.4f, 0.6f);
        Close();
    }
}
