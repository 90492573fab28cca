/*
 * Tests the fortune wheel in two ways. Host runs press the spin and claim buttons, then check the
 * output and the playerprefs file, working out the expected gold from the draw the game logs.
 * In-process tests use Open to rebuild the boot scene's spinWindow from Scenes/Main.scene as a
 * prefab, setting gold and tickets first. The test object keeps the made root so that Open and
 * Dispose can destroy it, and FramesUntil steps the engine until a popup opens or closes. The last
 * test runs the editor's draw simulation and checks its gold total against its own bucket counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job tests run the host; the rule tests open the boot scene's wheel window in-process (GameData and PlayerPrefs are shared).
[Collection("UI")]
public class WheelTests : IDisposable
{
    [Fact]
    public void APaidSpinTakesTheCostAndGrantsTheDrawnPiece()
    {
        string dir = HostRun.NewDataDir();
        // turnButton is pressed with no ticket, so the spin costs 100 gold and 900000 becomes
        // 899900. The 1100 frames let the wheel stop before claimButton.
        string output = HostRun.Run("press spinButton\nframes 30\npress turnButton\nframes 1100\npress claimButton\nframes 60\n"
            + "press closeButton\nframes 30\nquit\n", dir);
        string spin = output.Substring(output.IndexOf("> press turnButton"));
        Assert.Matches(@"^> press turnButton\n[^>]*\[SK\] wheel moneyspin\n[^>]*goldBtn \[Button\] ""899900""", spin);
        // The first spins of a week use the weights 22,20,0,30,25,15,5,40; their pieces pay 300, 50, nothing,
        // 200, 100 gold, a ticket, 1000 gold and a skin or motion.
        int drawn = int.Parse(Regex.Match(output, @"转盘随机数：(\d+)").Groups[1].Value);
        // Counts the cumulative ends below the draw. A draw of 42 passes only 22, giving piece 1
        // and 50 gold. A draw of 50 passes 22, 42 and 42, giving piece 3 and 200 gold, so the save
        // expects 1001,900100. No draw can land on the zero-weight piece.
        int piece = new[] { 22, 42, 42, 72, 97, 112, 117 }.Count(end => drawn > end);
        int gold = 899900 + new[] { 300, 50, 0, 200, 100, 0, 1000, 0 }[piece];
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
        string saved = prefs["999999_allcfg_raw"].ToString();
        Assert.Contains("1001," + gold + "|", saved);
        Assert.Contains("goldBtn [Button] \"" + gold + "\"", output.Substring(output.IndexOf("> press closeButton")));
        // Only the ticket piece leaves a ticket in totalMoney, and only the last piece saves an
        // unlocked skin or motion entry.
        Assert.Equal(piece == 5 ? 1 : 0, (int?)prefs["totalMoney"] ?? 0);
        Assert.Equal(piece == 7, Regex.IsMatch(saved, @"unlock(Skin|Motion)"",""value"":""\d+,1\|\d+,1\|"));
    }

    [Fact]
    public void PassingTheFifthStageGivesATicketAndOpensTheWheel()
    {
        string dir = HostRun.NewDataDir();
        var raw = new JsonObject { ["list"] = new JsonArray(new JsonObject { ["key"] = "intData", ["value"] = "1000,5|" }) };
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), new JsonObject { ["999999_allcfg_raw"] = raw.ToJsonString() }.ToJsonString());
        // Winning stage 5 grants the ticket and opens the wheel; the later tap and the turnButton
        // press both happen while it is open.
        string output = HostRun.Run("click MainWindow/main/touchBeginLoader\nframes 60\ndrag 375 400 375 500 10\nframes 400\nrelease\n"
            + "click MainWindow/main/touchBeginLoader\nframes 30\npress turnButton\nquit\n", dir);
        Assert.Contains("[SK] LevelStart 5", output);
        // While the wheel is open a tap starts no run; the spin is paid with the stage's ticket.
        string open = output.Substring(output.IndexOf("> release"));
        Assert.DoesNotContain("START", open);
        Assert.Matches(@"^> release(?s).*> press turnButton\n[^>]*\[SK\] wheel freespin\n", open);
        // The ticket pays for the free spin, leaving totalMoney at 0.
        Assert.Equal(0, (int)JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "playerprefs.json")))["totalMoney"]);
    }

    /// <summary>
    /// The layout Open made. Dispose and the next Open destroy it, so no wheel outlives its test.
    /// </summary>
    GameObject root;

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(root);
    }

    // The boot scene's top-level node of that name.
    static JsonNode SceneNode(string name)
    {
        string scene = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes/Main.scene"));
        // First throws when no top-level node has that name, so a renamed scene node fails here.
        return JsonNode.Parse(scene)["children"].AsArray().First(c => (string)c["name"] == name);
    }

    // A layout written as a prefab and made (Resources.Load takes a rooted path as it is).
    static GameObject Make(string layout)
    {
        // Every call writes into a fresh data directory, so one layout never overwrites another.
        string file = Path.Combine(HostRun.NewDataDir(), "layout");
        File.WriteAllText(file + ".prefab", layout);
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(file));
    }

    // The wheel window as the boot scene lays it out.
    FortuneWheelManager Open(int gold, int tickets)
    {
        UnityEngine.Object.DestroyImmediate(root);
        // spinWindow is wrapped back in Main/Canvas so that the paths found below match the
        // scene's.
        JsonNode window = SceneNode("Canvas")["children"].AsArray().First(c => (string)c["name"] == "spinWindow");
        root = Make("{\"name\":\"Main\",\"children\":[{\"name\":\"Canvas\",\"children\":[" + window.ToJsonString() + "]}]}");
        // Gold and tickets are set before the window is activated. The wheel reads them at that
        // point: Coin is already 1000 right after Open(1000, 1).
        GameData.Singleton.SetGold(gold);
        PlayerPrefs.SetInt("totalMoney", tickets);
        root.transform.Find("Canvas/spinWindow").gameObject.SetActive(true);
        return root.transform.Find("Canvas/spinWindow/wheel").GetComponent<FortuneWheelManager>();
    }

    static void FramesUntil(Func<bool> done)
    {
        // Runs at most 2000 frames of 1/60 s, about 33 s of game time, sleeping 1 ms on every
        // 100th. If done never holds it returns quietly, and the assertions that follow fail.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            EngineLoop.Frame(1f / 60);
            System.Threading.Thread.Sleep(i % 100 == 0 ? 1 : 0);
        }
    }

    [Fact]
    public void ASpinIsPaidWithATicketFirstThenGoldElseTheGetCoinsWindowOpens()
    {
        FortuneWheelManager wheel = Open(1000, 1);
        Assert.Equal(1000, wheel.Coin);
        // The ticket pays first: tickets go from 1 to 0 while gold stays 1000. The next spin, with
        // no ticket left, takes 100 gold.
        wheel.TurnWheel();
        Assert.Equal((0, 1000), (wheel.totalMoney, GameData.Singleton.GetValue((int)EVENT.DIAMOND)));
        wheel.TurnWheel();
        Assert.Equal((0, 900), (wheel.totalMoney, GameData.Singleton.GetValue((int)EVENT.DIAMOND)));

        wheel = Open(50, 0);
        // With 50 gold and no ticket, the spin does not start, the get-coins window opens and gold
        // stays 50.
        wheel.TurnWheel();
        Assert.Equal((true, false, 50), (wheel.getCoinsWindow.activeSelf, wheel.isStarted, wheel.Coin));
    }

    [Fact]
    public void ANewWeekGivesFiveBoostedSpinsAgain()
    {
        int today = DateTime.Now.DayOfYear;
        // A stored day seven days off counts as a new week; going either way keeps it a valid day
        // of the year. Opening resets WheelIndex to 5 and stores today, and the paid spin then
        // saves 4.
        PlayerPrefs.SetInt("dayofyear", today > 7 ? today - 7 : today + 7);
        PlayerPrefs.SetInt("WheelIndex", 0);
        FortuneWheelManager wheel = Open(1000, 0);
        Assert.Equal((5, today), (wheel.WheelIndex, PlayerPrefs.GetInt("dayofyear")));
        wheel.TurnWheel();
        Assert.Equal(4, PlayerPrefs.GetInt("WheelIndex"));

        // Within the same week a count of 0 stays 0 after a spin.
        PlayerPrefs.SetInt("WheelIndex", 0);
        wheel = Open(1000, 0);
        wheel.TurnWheel();
        Assert.Equal((0, 0), (wheel.WheelIndex, PlayerPrefs.GetInt("WheelIndex")));
    }

    [Fact]
    public void AMotionPrizeBecomesTheCurrentMotionAndTheAdDoubleUnlocksNoOther()
    {
        GameData data = GameData.Singleton;
        // With skins 2 to 5 unlocked, the prize checked below is a motion, and the current skin is
        // checked to stay unchanged.
        for (int i = 2; i <= 5; i++)
        {
            data.SetUnlockSkin(i);
        }
        // At least two locked motions are needed, so that one can be seen to stay locked after the
        // ad double.
        int[] locked = Enumerable.Range(2, 9).Where(i => !data.IsUnlockMotion(i)).ToArray();
        Assert.True(locked.Length >= 2);
        int skin = data.GetValue((int)EVENT.CUR_SKIN);
        FortuneWheelManager wheel = Open(1000, 0);
        // Draw 120 of the weekly weights stops on piece 6, the skin prize; the last locked motion is drawn.
        (wheel.WheelIndex, wheel.WheelRandomInt) = (5, 120);
        wheel.TurnWheel();
        // Set after TurnWheel and before the popup opens, so that the last locked motion is the
        // one chosen.
        wheel.weaponRandom = locked.Length - 1;
        FramesUntil(() => wheel.popupPanel.gameObject.activeSelf);
        Assert.Equal((locked[^1], skin), (data.GetValue((int)EVENT.CUR_MOTION), data.GetValue((int)EVENT.CUR_SKIN)));
        Assert.Equal("motion" + locked[^1], wheel.rewardImagePopup.sprite.name);

        // ClaimReward2 asks for the ad and Tools.RewardSuccess completes it. The popup then
        // closes.
        wheel.ClaimReward2();
        Tools.RewardSuccess();
        FramesUntil(() => !wheel.popupPanel.gameObject.activeSelf);
        Assert.Equal(new[] { locked[^1] }, locked.Where(data.IsUnlockMotion).ToArray());
        Assert.Equal(locked[^1], data.GetValue((int)EVENT.CUR_MOTION));
    }

    [Fact]
    public void AWonMotionPastTheFirstTwoPlaysAtTheWin()
    {
        StageTests.LoadData();
        GameData data = GameData.Singleton;
        for (int i = 2; i <= 5; i++)
        {
            data.SetUnlockSkin(i);
        }
        // As above, the wheel grants the last locked motion (one past the table's first two).
        int[] locked = Enumerable.Range(2, 9).Where(i => !data.IsUnlockMotion(i)).ToArray();
        Assert.True(locked[^1] > 2);
        FortuneWheelManager wheel = Open(1000, 0);
        (wheel.WheelIndex, wheel.WheelRandomInt) = (5, 120);
        wheel.TurnWheel();
        wheel.weaponRandom = locked.Length - 1;
        FramesUntil(() => wheel.popupPanel.gameObject.activeSelf);
        Assert.Equal(locked[^1], data.GetValue((int)EVENT.CUR_MOTION));
        // The player as the boot scene lays it out, in skin 4 and weapon 1, started as PushGameCtr starts it, wins.
        (Player old, CameraCtr oldCamera) = (Player.Singleton, CameraCtr.Singleton);
        (int skin, int weapon) = (data.GetValue((int)EVENT.CUR_SKIN), data.GetValue((int)EVENT.CUR_WEAPON));
        data.SetValue((int)EVENT.CUR_SKIN, 4);
        data.SetValue((int)EVENT.CUR_WEAPON, 1);
        GameObject cam = new GameObject("winCamera");
        (CameraCtr.Singleton = cam.AddComponent<CameraCtr>()).enabled = false;
        Player player = Make(SceneNode("Player").ToJsonString()).GetComponent<Player>();
        try
        {
            player.Init();
            player.PlayWinAnim();
            // The model object is named after skin 4, and the won motion's animName is the clip
            // playing.
            Assert.Equal("4", player.anim.name);
            Assert.True(player.anim.IsPlaying(Data.Containers.GameDataManager.Instance.t_motionContainer.GetBean(locked[^1]).animName));
        }
        finally
        {
            // Removes the buff listeners the player holds on the shared dispatcher before the
            // player is destroyed.
            EventDispatcher.Singleton.RemoveListener((int)IGIEvents.EVT_REMOVE_BUFF, player.OnRemoveBuff);
            EventDispatcher.Singleton.RemoveListener((int)IGIEvents.EVT_HANDLE_BUFF, player.OnHandleBuff);
            UnityEngine.Object.DestroyImmediate(player.gameObject);
            UnityEngine.Object.DestroyImmediate(cam);
            (Player.Singleton, CameraCtr.Singleton) = (old, oldCamera);
            data.SetValue((int)EVENT.CUR_SKIN, skin);
            data.SetValue((int)EVENT.CUR_WEAPON, weapon);
        }
    }

    [Fact]
    public void TheAdDoubleGrantsAGoldPrizeOnceMore()
    {
        FortuneWheelManager wheel = Open(1000, 0);
        // A draw of 1 lies within the first end, 22. 1000 less the 100 cost plus 300 gives 1200,
        // and the ad double then adds 300 more for 1500.
        wheel.WheelRandomInt = 1;
        wheel.TurnWheel();
        FramesUntil(() => wheel.popupPanel.gameObject.activeSelf);
        Assert.Equal(1200, wheel.Coin);
        wheel.ClaimReward2();
        Tools.RewardSuccess();
        FramesUntil(() => wheel.Coin != 1200);
        Assert.Equal((1500, false), (wheel.Coin, wheel.popupPanel.gameObject.activeSelf));
    }

    // The editor's draw simulation (wheelTest): one run of 10001 draws, each paid 5888 unless it gave a ticket.
    [Fact]
    public void TheDrawSimulationCreditsEveryGoldBucketItCounts()
    {
        string cwd = Environment.CurrentDirectory;
        var go = new GameObject("wheelTest");
        wheelTest sim = go.AddComponent<wheelTest>();
        // It writes its tallies to a file named D:\ak.txt in the working folder.
        Environment.CurrentDirectory = HostRun.NewDataDir();
        try
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var run = (System.Collections.IEnumerator)typeof(wheelTest).GetMethod("test", flags).Invoke(sim, null);
            // Runs the coroutine to its end at once, with no frames between its steps.
            while (run.MoveNext())
            {
            }
            // Gold, tickets, nothing, jackpots, then the draws of 3888, 5888, 8888, 16888 and 28888 gold.
            int[] n = Regex.Matches((string)typeof(wheelTest).GetField("str", flags).GetValue(sim), @"[:：](-?\d+)")
                .Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.True(n[5] > 0);
            // Gold starts at 5888 and each win adds its bucket. With 1000 tickets, 9001 of the
            // 10001 draws are paid, so 5888 × 9001 is subtracted.
            Assert.Equal(5888 - 5888 * (10001 - n[1]) + 3888 * n[4] + 5888 * n[5] + 8888 * n[6] + 16888 * n[7] + 28888 * n[8], n[0]);
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
            UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
