/*
 * Checks the weapon-unlock window and the fruit roulette. Seed writes a playerprefs file holding
 * one key of the game's raw save list. Saved reads a key back with a leading bar, so Contains can
 * match a whole entry. Host runs play stage 1 or a stage-11 run, then check both the output and
 * the saved list. The roulette's private draw is called by reflection on FruitWindow objects made
 * in-process: with a bare weapon pool to count draws by weight, or after OnInit and
 * HandleValidWeaponPool to check that every prize lies on the board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Data.Containers;
using Xunit;

public class WeaponUnlockTests
{
    // Stage 1 (level_1_1, level_1_2) played to its end; weapon 3's unlock stage is seeded to 1, so the bar fills.
    const string PlayStage1 = HostRun.WinStage1;

    static string Seed(string key, string value)
    {
        string dir = HostRun.NewDataDir();
        // The save list is itself JSON, stored as a string under 999999_allcfg_raw, and
        // isFirstLaunch 0 is written beside it.
        string raw = JsonSerializer.Serialize(new { list = new[] { new { key, value } } });
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), JsonSerializer.Serialize(new Dictionary<string, object> { ["isFirstLaunch"] = 0, ["999999_allcfg_raw"] = raw }));
        return dir;
    }

    static string Saved(string dir, string key)
    {
        using JsonDocument prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
        using JsonDocument all = JsonDocument.Parse(prefs.RootElement.GetProperty("999999_allcfg_raw").GetString());
        foreach (JsonElement e in all.RootElement.GetProperty("list").EnumerateArray())
        {
            if (e.GetProperty("key").GetString() == key)
            {
                // The leading bar lets a check such as "|3,1|" match only at the start of an
                // entry, so 13,1 never counts as 3,1. A missing key gives a lone bar.
                return "|" + e.GetProperty("value").GetString();
            }
        }
        return "|";
    }

    // The roulette's draw of its prize.
    static readonly MethodInfo Draw = typeof(FruitWindow).GetMethod("CaculateRewardId", BindingFlags.NonPublic | BindingFlags.Instance);

    static string LastScreen(string output) => output.Substring(output.LastIndexOf("--- screen ---"));

    // The host as the inspector would set it: the boot scene's DebugTool with UseOldUnlockWeapon off.
    static string FlagOffHost() => HostRun.CopyWithScene("{\"type\": \"DebugTool\"}", "{\"type\": \"DebugTool\", \"UseOldUnlockWeapon\": false}");

    [Fact]
    public void AdUnlocksTheWeaponWhenTheBarIsFull()
    {
        string dir = Seed("notUnlockWeaponLevel", "3,1|");
        // 200 frames give the win time to open WeaponUnlockWindow before adBtn is clicked. After
        // the ad the weapon model loads, level_1_2 starts and the window is gone.
        string output = HostRun.Run(PlayStage1 + "frames 200\nclick WeaponUnlockWindow/adBtn\nframes 60\nquit\n", dir);
        Assert.Matches("weaponProgress \\[ProgressBar\\] .* 3/3", output);
        Assert.Contains("WeaponUnlockWindow [Window] isHaveAd=1", output);
        Assert.Contains("LoadWeaponModel : sweeperUI", output);
        Assert.Contains("LevelObj level_1_2(Clone) level :2 - 0", output);
        Assert.DoesNotContain("WeaponUnlockWindow", LastScreen(output));
        // The unlock shows in three places: 1013 holds 3, unlockWeapoin gains 3,1, and the pending
        // entry is gone, leaving a lone bar.
        Assert.Contains("|1013,3|", Saved(dir, "intData"));
        Assert.Contains("|3,1|", Saved(dir, "unlockWeapoin"));
        Assert.Equal("|", Saved(dir, "notUnlockWeaponLevel"));
    }

    [Fact]
    public void NextPostponesTheWeaponByTheInterval()
    {
        string dir = Seed("notUnlockWeaponLevel", "3,1|");
        // nextBtn moves weapon 3 from stage 1 to stage 4 (1 + 3). 1013 holds 2, and nothing is
        // unlocked.
        string output = HostRun.Run(PlayStage1 + "frames 200\nclick WeaponUnlockWindow/nextBtn\nframes 60\nquit\n", dir);
        Assert.Contains("WeaponUnlockWindow [Window] isHaveAd=1", output);
        Assert.Contains("LevelObj level_1_2(Clone) level :2 - 0", output);
        Assert.DoesNotContain("WeaponUnlockWindow", LastScreen(output));
        Assert.Equal("|3,4|", Saved(dir, "notUnlockWeaponLevel"));
        Assert.Contains("|1013,2|", Saved(dir, "intData"));
        Assert.DoesNotContain("|3,1|", Saved(dir, "unlockWeapoin"));
    }

    [Fact]
    public void RouletteFromMainWindowSpinsRespinsAndSavesThePrize()
    {
        string dir = Seed("intData", "1000,11|");
        // Stage-11 run: a long drag right with 300 frames before release ends it, and restart
        // returns to the main window. fruitAdBtn opens the roulette, and each 400 frames lets a
        // spin stop before adBtn spins again and Btn claims.
        string output = HostRun.Run("click MainWindow/main/touchBeginLoader\nframes 30\ndrag 375 900 675 900 10\nframes 300\nrelease\n"
            + "frames 60\nclick GameEndWindow/restartBtn\nframes 30\nclick MainWindow/main/fruitAdBtn\nframes 400\n"
            + "click FruitWindow/adBtn\nframes 400\nclick FruitWindow/Btn\nframes 10\nquit\n", dir, FlagOffHost());
        // Each spin logs the stopped slot's data and the drawn rewardId. They must be equal, so
        // the wheel stops on the prize it drew.
        MatchCollection ends = Regex.Matches(output, "selectitem:\\d+ data:(\\d+) rewardId:(\\d+)");
        Assert.Equal(2, ends.Count);
        foreach (Match m in ends)
        {
            Assert.Equal(m.Groups[2].Value, m.Groups[1].Value);
        }
        string prize = ends[1].Groups[2].Value;
        // The respin may not give the first prize again. The second prize's icon is shown and is
        // saved under 1013.
        Assert.NotEqual(ends[0].Groups[2].Value, prize);
        Assert.Contains("FruitWindow [Window] showModel=1", output);
        Assert.Contains("iconLoader [Loader] ui://Fruit/jianying_weapon_" + prize, output);
        Assert.DoesNotContain("FruitWindow", LastScreen(output));
        Assert.Contains("|1013," + prize + "|", Saved(dir, "intData"));
    }

    [Fact]
    public void RouletteDrawsByWeightLeavesOutTheExcludedAndKeepsTheForcedPrize()
    {
        // Loads the shipped data tables so that weapons 1 to 3 and their weights are real. Only
        // weaponPool is set; the window is never opened.
        GameDataManager.Instance.loadAll(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "data.bytes")));
        var win = new FruitWindow { weaponPool = GameDataManager.Instance.t_weaponContainer.getList() };
        Func<Dictionary<int, int>> counts = () =>
        {
            var c = new Dictionary<int, int> { [1] = 0, [2] = 0, [3] = 0 };
            for (int i = 0; i < 3030; i++)
            {
                // -1 marks that no prize is set. The forced-prize step below skips this reset, so
                // its named prize is kept.
                win.rewardId = -1;
                Draw.Invoke(win, null);
                c[win.rewardId]++;
            }
            return c;
        };
        // Weights 50, 30, 20 and a draw of 1..100: 50, 30 and 20 draws in 100.
        Dictionary<int, int> all = counts();
        // 3030 draws at 50, 30 and 20 percent give expected counts of 1515, 909 and 606.
        Assert.InRange(all[1], 1420, 1640);
        Assert.InRange(all[2], 800, 1000);
        Assert.InRange(all[3], 510, 690);
        // Weapon 1 left out: a draw of 1..50 gives weapon 2 for 1..30.
        win.HandleMessage((int)MsgID.Msg_Fruit_InvalidRewardId, 1);
        Dictionary<int, int> rest = counts();
        Assert.Equal(0, rest[1]);
        // 3030 × 30/50 = 1818 expected for weapon 2; weapon 3 takes the rest.
        Assert.InRange(rest[2], 1740, 1950);
        // A named prize is kept, even the excluded one.
        win.HandleMessage((int)MsgID.Msg_Fruit_RewardId, 1);
        Draw.Invoke(win, null);
        Assert.Equal(1, win.rewardId);
        // When the excluded weapon is the only one, it is drawn all the same.
        win.weaponPool = new List<Data.Beans.t_weaponBean> { GameDataManager.Instance.t_weaponContainer.GetBean(1) };
        win.rewardId = -1;
        Draw.Invoke(win, null);
        Assert.Equal(1, win.rewardId);
    }

    [Fact]
    public void EveryPrizeOfTheRouletteIsOnASlotOfTheBoard()
    {
        GameDataManager.Instance.loadAll(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "data.bytes")));
        if (FairyGUI.GRoot.inst.GetChild("UILayer") == null)
        {
            UIManager.Singleton.Init();
        }
        var win = new FruitWindow();
        // OnInit is private and fills items, the board's slots, which the test then cuts to two.
        typeof(FruitWindow).GetMethod("OnInit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(win, null);
        // At stage 11 all three weapons are unlocked; the board has two slots.
        win.items = win.items.GetRange(0, 2);
        int level = GameData.Singleton.GetValue((int)DataKeyIndex.UserLevel);
        // UserLevel lives in shared GameData, so its old value is put back in finally.
        GameData.Singleton.SetValue((int)DataKeyIndex.UserLevel, 11);
        try
        {
            // Fills the board from the valid weapon pool. Each slot's root.data then holds its
            // weapon id, and those ids are collected for the check.
            typeof(FruitWindow).GetMethod("HandleValidWeaponPool", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(win, null);
            var onBoard = new HashSet<int> { (int)win.items[0].root.data, (int)win.items[1].root.data };
            // 200 draws make it very unlikely that a prize off the board would go unseen.
            for (int i = 0; i < 200; i++)
            {
                win.rewardId = -1;
                Draw.Invoke(win, null);
                Assert.Contains(win.rewardId, onBoard);
            }
        }
        finally
        {
            GameData.Singleton.SetValue((int)DataKeyIndex.UserLevel, level);
        }
    }
}
