using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Data.Containers;
using UnityEngine;
using Xunit;
using static HostRun;

// Progress is saved and restored (issue 19): two boots on one data folder; then the rules in-process (GameData,
// ArchiveManager and PlayerPrefs are shared singletons), each under its own user id so no earlier archive counts.
[Collection("UI")]
public class SaveTests : IDisposable
{
    // Stage 1 as StageTests plays it, then a skin bought and a free (ad) spin paid from the pool.
    const string Play = HostRun.WinStage1 + "click GameEndWindow/nextBtn\nframes 60\n"
        + "click MainWindow/main/shopBtn\nclick SkinWindow/skinBtn\nclick SkinWindow/itemList/2\nclick SkinWindow/unlockBtn\n"
        + "click SkinWindow/closeBtn\nclick MainWindow/greenCoin1Btn\nclick SlotWindow/slotScroll/adSpinBtn\nframes 1800\nquit\n";

    static string Saved(string dir) => File.ReadAllText(Path.Combine(dir, "playerprefs.json"));

    [Fact]
    public void ASecondLaunchGoesOnWhereTheFirstQuit()
    {
        // Both launches in a time zone whose date is not the UTC date now: the free spins' day is the local one.
        string dir = HostRun.NewDataDir(), tz = DateTime.UtcNow.Hour >= 12 ? "Pacific/Kiritimati" : "Etc/GMT+12";
        string first = HostRun.Run(Play, dir, tz: tz);
        Assert.Matches("level1Btn \\[Button\\] status=2 showTip=0\\s+levelTxt \\[TextField\\] \"1\"(?s).*goldBtn \\[Button\\] \"900000\"",
            first.Split("\n> ")[0]);
        string gold = Regex.Match(Step(first, "frames 1800"), "goldBtn \\[Button\\] \"(\\d+)\"").Groups[1].Value;
        string coins = Regex.Match(Step(first, "frames 1800"), "greenCoin1Btn \\[Button\\] \"(\\d+)\"").Groups[1].Value;
        Assert.Contains("remainCountTxt [TextField] \"4/5\"", Step(first, "frames 1800"));
        string second = HostRun.Run("click MainWindow/greenCoin1Btn\nclick SlotWindow/slotScroll/closeBtn\n"
            + "click MainWindow/main/shopBtn\nclick SkinWindow/skinBtn\nquit\n", dir, tz: tz);
        Assert.Matches("level2Btn \\[Button\\] status=2(?s).*goldBtn \\[Button\\] \"" + gold + "\".*greenCoin1Btn \\[Button\\] \"" + coins + "\"",
            second.Split("\n> ")[0]);
        Assert.Matches("coinBtn \\[Button\\] \"" + coins + "\"(?s).*remainCountTxt \\[TextField\\] \"4/5\"", Step(second, "click MainWindow/greenCoin1Btn"));
        Assert.Matches("#2 \\[Button\\] selected state=3 select=0\\s+icon \\[Loader\\] ui://Skin/skin_3", Step(second, "click SkinWindow/skinBtn"));
        // The pool kept what the spins did not pay out (coins and pool make 10), and the day marker was saved.
        Assert.Contains("freeSpinCoinPool\\\",\\\"value\\\":\\\"" + (10 - int.Parse(coins)) + "\\\"", Saved(dir));
        Assert.Matches("stringdata[^|]*1019,\\d+\\|", Saved(dir));
    }

    static GameData Data => GameData.Singleton;

    public SaveTests()
    {
        GameDataManager.Instance.loadAll(Resources.Load<TextAsset>("Data/data").bytes);
        if (DebugTool.Singleton == null)
        {
            new GameObject("DebugTool").AddComponent<DebugTool>();
        }
        Data.userId = "save-test-" + Guid.NewGuid().ToString("N");
        Restart();
    }

    public void Dispose()
    {
        Data.userId = "999999";
    }

    // What a new launch does: an empty archive in memory, then GameData.Init reads the saved one.
    static void Restart()
    {
        ArchiveManager.Singleton.Clear();
        Data.Init();
    }

    static void RoundTrip<T>(T value, string text, Func<string, T> get)
    {
        Data.Set("k", (dynamic)value);
        Assert.Equal(text, ArchiveManager.Singleton.Get("k"));
        Assert.Equal(value, get("k"));
    }

    [Fact]
    public void MapsAndListsAreWrittenAsTextAndReadBack()
    {
        RoundTrip(new Dictionary<int, int> { { 3, 7 }, { 5, 2 } }, "3,7|5,2|", Data.GetIntMap);
        RoundTrip(new Dictionary<int, long> { { 1019, 134417287572881415 } }, "1019,134417287572881415|", Data.GetLongMap);
        RoundTrip(new Dictionary<int, string> { { 1019, "1344" }, { 2, "x" } }, "1019,1344|2,x|", Data.GetStringMap);
        RoundTrip(new List<int> { 4, 0, 9 }, "4|0|9|", Data.GetIntArray);
        RoundTrip(new List<string> { "a", "b" }, "a|b|", Data.GetStringArray);
        RoundTrip(new Dictionary<int, int>(), "", Data.GetIntMap);
        Data.Set("k", new Dictionary<int, BuffItem> { { 2, new BuffItem { type = BuffType.bati, endTime = 5 } } });
        Assert.Equal("2&{\"type\":1,\"value\":0,\"time\":10,\"endTime\":5,\"weight\":10}|", ArchiveManager.Singleton.Get("k"));
        Assert.Equal((BuffType.bati, 5L), (Data.GetMap<BuffItem>("k")[2].type, Data.GetMap<BuffItem>("k")[2].endTime));
        // A save and a launch bring back the maps, the free spins and their pool, and the buffs still running.
        Data.SetUnlockSkin(3);
        Data.SetValue((int)EVENT.DIAMOND, 42);
        (Data.greenCoin, Data.remainFreeSpinCount, Data.freeSpinCoinPool) = (7, 3, 6);
        Data.buffs.items.Add(new BuffItem { type = BuffType.bati, endTime = DateTime.Now.AddMinutes(1).ToFileTimeUtc() });
        Data.buffs.items.Add(new BuffItem { type = BuffType.speedup, endTime = DateTime.Now.AddMinutes(-1).ToFileTimeUtc() });
        Data.Save();
        Restart();
        Assert.Equal((true, 42, 7, 3, 6), (Data.IsUnlockSkin(3), Data.GetValue((int)EVENT.DIAMOND), Data.greenCoin, Data.remainFreeSpinCount, Data.freeSpinCoinPool));
        Assert.Equal(BuffType.bati, Assert.Single(Data.buffs.items).type);
    }

    [Fact]
    public void AMissingOrEmptyArchiveStartsFromTheDefaults()
    {
        foreach (string saved in new[] { null, "" })
        {
            if (saved != null)
            {
                PlayerPrefs.SetString(Data.userId + "_allcfg_raw", saved);
            }
            Restart();
            Assert.Equal((1, 900000, 2, 2, 1), (Data.GetValue((int)EVENT.TAP_NUM, 1), Data.GetValue((int)EVENT.DIAMOND),
                Data.GetValue((int)EVENT.CUR_WEAPON), Data.GetValue((int)EVENT.CUR_SKIN), Data.GetValue((int)EVENT.CUR_MOTION)));
            Assert.Equal((0, 5, 10, 0), (Data.greenCoin, Data.remainFreeSpinCount, Data.freeSpinCoinPool, Data.buffs.items.Count));
            Assert.True(Data.IsUnlockWeapon(2) && Data.IsUnlockSkin(2) && Data.IsUnlockMotion(1));
            Assert.NotEmpty(Data.GetString("firstLoginTime"));
        }
    }

    [Fact]
    public void FreeSpinsComeBackOnlyWhenALaunchFallsOnANewDay()
    {
        Data.remainFreeSpinCount = 2;
        Data.Save();
        Restart();
        Assert.Equal(2, Data.remainFreeSpinCount);
        // The day marker is saved with the rest: a launch that finds yesterday's gives the spins back.
        Data.SetValue((int)EVENT.TIME_LAST_DATA, DateTime.Now.AddDays(-1).ToFileTimeUtc().ToString());
        Data.Save();
        Restart();
        Assert.Equal(Data.maxFreeSpinCount, Data.remainFreeSpinCount);
    }
}
