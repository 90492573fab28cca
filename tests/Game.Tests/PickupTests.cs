/*
 * Drives the game through scripted host runs and checks pickups, flying coins and rescues. The
 * walk script starts a run and steers the player down the lane into the stage's items. The tests
 * then read the last screen dump and the saved prefs file. Each host run gets its own data
 * directory, seeded with stage, gold and coin values, so the save checks compare the seeded
 * numbers plus what was picked up. The in-process test opens spy windows on the shared UI root and
 * records the messages GameData sends; tests in the UI collection run one at a time because they
 * share that root.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using FairyGUI;
using Xunit;
using static HostRun;

// Pickups, flying coins and rescues (issue 13): level_1_3 opens stage 4 with a gold pickup (10), a green coin (1)
// and a hostage in the player's way; level_gold_1 (stage 5) has a gold pickup.
[Collection("UI")]
public class PickupTests
{
    /// <summary>
    /// Frames before and after the tap let the scene settle. The drag from y 700 to 900 in 20 steps
    /// carries the player into the items and the hostage, and the last 40 frames let the pickups be
    /// taken.
    /// </summary>
    const string Walk = "frames 30\nclick MainWindow/main/touchBeginLoader\nframes 30\ndrag 375 700 375 900 20\nframes 40\n";

    static string Saved(string dir) => File.ReadAllText(Path.Combine(dir, "playerprefs.json"));

    /// <summary>
    /// Cuts the output from the last screen dump on, so earlier dumps that still show the items on
    /// the field cannot match. With no dump, LastIndexOf gives -1 and Substring throws.
    /// </summary>
    static string LastScreen(string output) => output.Substring(output.LastIndexOf("--- screen ---"));

    [Fact]
    public void GoldAndGreenCoinPickupsFillTheCountersAndTheSave()
    {
        // Seeds stage 4 under 1000, 5 gold under 1001 and 3 green coins under 1017. The gold
        // pickup of 10 then gives 15, and the green coin of 1 gives 4.
        string dir = Seed("1000,4|1001,5|1017,3|");
        string screen = LastScreen(HostRun.Run(Walk + "frames 60\nquit\n", dir));
        Assert.Matches("goldBtn \\[Button\\] \"15\"", screen);
        Assert.Matches("greenCoin1Btn \\[Button\\] \"4\"", screen);
        // Once counted, neither pickup may still be drawn on the screen.
        Assert.DoesNotMatch("GoldItem|GreenCoinItem", screen);
        Assert.Matches("1001,15\\|", Saved(dir));
        Assert.Matches("1017,4\\|", Saved(dir));
    }

    [Fact]
    public void WalkingIntoTheHostageRescuesOneCompanion()
    {
        string output = HostRun.Run(Walk + "frames 30\nquit\n", Seed("1000,4|"));
        Assert.Single(Regex.Matches(output, "添加人质"));
    }

    [Fact]
    public void AGoldStagePickupSavesTheStageUnderKey1018()
    {
        // Seeds stage 5 with 7 gold. The pickup's 10 gives 17, and the stage number 5 is stored
        // under 1018.
        string dir = Seed("1000,5|1001,7|");
        HostRun.Run(Walk + "quit\n", dir);
        Assert.Matches("1018,5\\|", Saved(dir));
        Assert.Matches("1001,17\\|", Saved(dir));
    }

    class Spy : BaseWindow
    {
        /// <summary>
        /// Static and shared by both spies, so the test clears it before acting. Each entry is the
        /// window name, message id and parameter joined as one string.
        /// </summary>
        public static List<string> seen = new List<string>();
        public Spy(string name) : base(name)
        {
        }
        public override void HandleMessage(int msgId, object para) => seen.Add(name + " " + msgId + " " + para);
    }

    class MainSpy : Spy
    {
        public MainSpy() : base("MainWindow")
        {
        }
    }

    class SlotSpy : Spy
    {
        public SlotSpy() : base("SlotWindow")
        {
        }
    }

    [Fact]
    public void GreenCoinIsClampedToNinetyNineAndGoldIsCountedWithTheirMessages()
    {
        // The UI root outlives each test, so the layer is set up only when no earlier test did it.
        if (GRoot.inst.GetChild("UILayer") == null)
        {
            UIManager.Singleton.Init();
        }
        UIManager.Singleton.OpenWindow(typeof(MainSpy), UILayer.HUD);
        UIManager.Singleton.OpenWindow(typeof(SlotSpy), UILayer.HUD);
        var events = new List<int>();
        EventAction count = (id, para) => events.Add(id);
        EventDispatcher.Singleton.AddListener(EventID.DataCurGreenCoin, count);
        EventDispatcher.Singleton.AddListener(EventID.ChangeGold, count);
        // Cleared after the windows open, so only the messages from the GameData calls below are
        // compared.
        Spy.seen.Clear();
        var data = new GameData();
        try
        {
            // Worked: 120 clamps to 99, -5 clamps to 0, 0 + 98 is 98, and 98 + 6 = 104 clamps to
            // 99. Each set sends one message to each spy, carrying the clamped value.
            data.greenCoin = 120;
            Assert.Equal(99, data.greenCoin);
            data.greenCoin = -5;
            Assert.Equal(0, data.greenCoin);
            data.greenCoin += 98;
            data.greenCoin += 6;
            Assert.Equal(99, data.greenCoin);
            // Gold goes 40, then 55, then 50, with one MainWindow message per call. oneGameGold
            // counts only the 15 added, not the set or the spend.
            data.SetGold(40);
            data.AddGold(15);
            data.SubGold(5);
            Assert.Equal(50, data.GetValue(EventID.DataDiamond));
            Assert.Equal(15, data.oneGameGold);
            Assert.Equal(new[] { "MainWindow 24 99", "SlotWindow 20 99", "MainWindow 24 0", "SlotWindow 20 0",
                "MainWindow 24 98", "SlotWindow 20 98", "MainWindow 24 99", "SlotWindow 20 99",
                "MainWindow 12 40", "MainWindow 12 55", "MainWindow 12 50" }, Spy.seen);
            Assert.Equal(4, events.FindAll(id => id == EventID.DataCurGreenCoin).Count);
            Assert.Equal(3, events.FindAll(id => id == EventID.ChangeGold).Count);
        }
        finally
        {
            // Listeners and windows are removed even when an assertion fails, because the
            // dispatcher and the UI root outlive this test.
            EventDispatcher.Singleton.RemoveListener(EventID.DataCurGreenCoin, count);
            EventDispatcher.Singleton.RemoveListener(EventID.ChangeGold, count);
            UIManager.Singleton.CloseWindow(typeof(MainSpy));
            UIManager.Singleton.CloseWindow(typeof(SlotSpy));
        }
    }

    // A companion settled behind a target that stands still drifts and bobs about its spot.
    [Fact]
    public void ACompanionSettledBehindAStillTargetDriftsAboutItsSpot()
    {
        var target = new UnityEngine.GameObject("rescueTarget").transform;
        target.position = new UnityEngine.Vector3(0, 0, 800);
        var companion = new UnityEngine.GameObject("rescueCompanion").AddComponent<RescueFollowTarget>();
        companion.transform.position = new UnityEngine.Vector3(0, 0, 799);
        // The offset puts the companion's spot one unit behind the target, which is where it
        // already stands, so any later movement is its own drift.
        companion.SetTarget(target, new UnityEngine.Vector3(0, 0, -1));
        Frames(30);
        UnityEngine.Vector3 settled = companion.transform.position;
        Frames(90);
        // The range from 0.001 to 1.2 demands some movement after settling but keeps it within
        // about a unit of the spot.
        Assert.InRange((companion.transform.position - settled).magnitude, 0.001f, 1.2f);
        UnityEngine.Object.DestroyImmediate(companion.gameObject);
        UnityEngine.Object.DestroyImmediate(target.gameObject);
    }
}
