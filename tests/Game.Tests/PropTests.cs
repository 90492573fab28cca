using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static HostRun;

// Level props and hazards (issue 20): stage 4 runs level_1_3, level_2_1 (crumbling floor, spike trap on a timer,
// dead zone, effects, end door) and level_3_1 (moving and rotating bridges, a gate trap, spinners, doors); stage 3
// runs level_1_1 (stage 1's first section) and then level_2_1.
[Collection("UI")]
public class PropTests
{
    static void Frames(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            EngineLoop.Frame(1f / 60f);
        }
    }

    // Clears the first section as in stage 1, walks straight on over the crumbling floor of level_2_1 and stops on
    // the spike trap: the trap pops up on its timer and kills the player there; the revive brings the player back.
    [Fact]
    public void TheSpikeTrapPopsUpOnItsTimerAndKillsThePlayerStandingOnIt()
    {
        string first = HostRun.WinStage1.Remove(HostRun.WinStage1.IndexOf("frames 300"));
        string output = HostRun.Run(first + "frames 485\nrelease\nframes 170\nclick GameEndWindow/continueBtn\nframes 60\nquit\n", Seed("1000,3|"));
        Assert.Contains("LevelObj level_2_1(Clone) level :3 - 1", Step(output, "frames 485"));
        Assert.DoesNotContain("GameEndWindow [Window]", Step(output, "release", 3));
        string stand = Step(output, "frames 170");
        Assert.Matches("(?s)enableTrue.*GameEndWindow \\[Window\\] state=1", stand);
        Assert.Contains("PLAYER MOVE", Step(output, "frames 60", 1));
    }

    static void Gone(params Object[] objects)
    {
        foreach (Object o in objects)
        {
            Object.DestroyImmediate(o is Component c ? c.gameObject : o);
        }
    }

    static Player MakePlayer(Vector3 at)
    {
        GameObject go = new GameObject("propPlayer");
        go.transform.position = at;
        Player player = go.AddComponent<Player>();
        player.enabled = false;
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        return player;
    }

    static GameObject Box(string name, Vector3 at, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    [Fact]
    public void TrapCompShowsItsBoxOnlyInItsWindowEachCycle()
    {
        GameObject box = new GameObject("trapBox");
        TrapComp trap = new GameObject("trap").AddComponent<TrapComp>();
        (trap.trapBox, trap.interval, trap.trapTriggerTime, trap.trapDuration) = (box, 4f, 2f, 1f);
        box.SetActive(false);
        // Off before 2 s, on from 2 to 3 s, off again, and on again in the next 4-second cycle.
        foreach ((float wait, bool on) in new[] { (1.5f, false), (1f, true), (1f, false), (3f, true) })
        {
            Frames(wait);
            Assert.Equal(on, box.activeSelf);
        }
        Gone(trap, box);
    }

    [Fact]
    public void TheCrumblingFloorShakesFallsHidesAndComesBackOnRevive()
    {
        GameObject floor = Box("onceFloor", new Vector3(0, -0.5f, 200), new Vector3(2, 1, 2));
        GameObject fall = new GameObject("trapFall");
        OnceFloorTrigger once = floor.AddComponent<OnceFloorTrigger>();
        once.trapFall = fall.AddComponent<TrapFall>();
        Frames(0.1f);
        Assert.False(fall.activeSelf);
        once.StartFall();
        Frames(0.5f);
        Assert.NotEqual(-0.5f, floor.transform.position.y);
        Frames(1f);
        Assert.True(fall.activeSelf && floor.transform.position.y < -2f);
        Frames(4f);
        Assert.False(floor.activeSelf);
        EventDispatcher.Singleton.DispatchEvent(EventID.GameContinue, null);
        Assert.Equal((true, -0.5f, false), (floor.activeSelf, floor.transform.position.y, fall.activeSelf));
        Gone(floor, fall);
    }

    [Fact]
    public void AnEnemyThatLeavesTheGroundWithNoGroundBelowIsDead()
    {
        GameObject ground = Box("deadGround", new Vector3(0, -0.5f, 300), new Vector3(2, 1, 2));
        ground.layer = 12;
        DeadTrigger dead = ground.AddComponent<DeadTrigger>();
        Enemy enemy = Object.Instantiate(Resources.Load<GameObject>("Enemy/enemy_1")).GetComponent<Enemy>();
        enemy.enabled = false;
        enemy.InitComp();
        DebugTool.Singleton ??= new GameObject("debugTool").AddComponent<DebugTool>();
        typeof(Enemy).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemy, true);
        (enemy.state, enemy.levelIndex) = (Enemy.EnemyState.move, -1);
        var touch = new Collision(enemy.GetComponentInChildren<Collider>());
        enemy.transform.position = new Vector3(0, 0, 300);
        dead.OnCollisionEnter(touch);
        dead.OnCollisionExit(touch);
        Assert.False(enemy.IsDead());
        enemy.transform.position = new Vector3(0, -5, 300);
        dead.OnCollisionEnter(touch);
        dead.OnCollisionExit(touch);
        Assert.True(enemy.IsDead());
        Gone(ground, enemy);
    }

    [Fact]
    public void TheMovingBridgeShuttlesBetweenItsEndsAndCarriesThePlayer()
    {
        Transform start = new GameObject("moveStart").transform, end = new GameObject("moveEnd").transform;
        (start.position, end.position) = (new Vector3(0, -0.5f, 400), new Vector3(6, -0.5f, 400));
        GameObject bridge = Box("moveBridge", start.position, new Vector3(4, 1, 4));
        bridge.AddComponent<BridgeSetParent>();
        MoveBridgeMono move = bridge.AddComponent<MoveBridgeMono>();
        (move.startNode, move.endNode, move.interval) = (start, end, 1f);
        Player player = MakePlayer(new Vector3(0, 0.5f, 400));
        Frames(1.5f);
        Assert.Equal(bridge.transform, player.transform.parent);
        Frames(1f);
        Assert.Equal((6f, 6f), ((float)System.Math.Round(bridge.transform.position.x, 1), (float)System.Math.Round(player.transform.position.x)));
        Frames(3f);
        Assert.Equal(0f, bridge.transform.position.x, 1);
        Gone(bridge, player, start, end);
    }

    [Fact]
    public void TheSafeAreaHoldsThePlayerWhileInsideAndLetsGoOnExit()
    {
        GameObject area = Box("safeArea", new Vector3(0, -0.5f, 500), new Vector3(4, 1, 4));
        GameObject target = new GameObject("safeAreaTarget");
        target.transform.SetParent(area.transform);
        area.AddComponent<SafeAreaTrigger>();
        Player player = MakePlayer(new Vector3(0, 0, 500));
        player.isInSafeArea = false;
        Frames(0.2f);
        Assert.Equal((true, target.transform), (player.isInSafeArea, player.safeAreatarget));
        player.transform.position = new Vector3(0, 0, 520);
        Frames(0.1f);
        Assert.False(player.isInSafeArea);
        Gone(area, player);
    }

    // The bridge's end door as laid out, shut across the way of a player walking on: it holds the player back while
    // another zone is cleared and lets the player by once its own zone is.
    [Fact]
    public void AClosedEndDoorHoldsThePlayerBackUntilItsOwnZoneIsCleared()
    {
        GameObject door = Object.Instantiate(Resources.Load<GameObject>("level/LevelBridge").transform.Find("endDoor").gameObject);
        door.transform.position = new Vector3(0, 1, 600);
        door.GetComponent<EndDoorMono>().levelIndex = 1;
        Player player = MakePlayer(new Vector3(0, 0.5f, 598));
        player.GetComponent<Rigidbody>().useGravity = false;
        Frames(0.05f);
        foreach ((int zone, bool shut) in new[] { (0, true), (1, false) })
        {
            EventDispatcher.Singleton.DispatchEvent(EventID.KillAllMonster, zone);
            for (int i = 0; i < 60; i++)
            {
                player.transform.position += new Vector3(0, 0, 0.1f);
                EngineLoop.Frame(1f / 60f);
            }
            Assert.Equal((shut, shut), (door.activeSelf, player.transform.position.z < 600));
        }
        Gone(door, player);
    }

    // A gate that closes itself 2 s after it opens, closed by an entry before then: it stays closed until the
    // cooldown lets an entry reopen it, and that open closes itself again.
    [Fact]
    public void ATrapClosedByAnEntryBeforeItsAutoCloseStaysClosed()
    {
        GameObject fire = new GameObject("trapFire");
        TrapTrigger trap = new GameObject("trapGate").AddComponent<TrapTrigger>();
        (trap.trapBox, trap.autoCloseTime, trap.interval) = (fire, 2f, 4f);
        GameObject walker = Box("trapWalker", new Vector3(0, 0, 700), Vector3.one);
        walker.AddComponent<DataComponent>().SetIntData(DataKey.id, 100);
        Frames(0.1f);
        Assert.True(fire.activeSelf);
        trap.OnTriggerEnter(walker.GetComponent<Collider>());
        Frames(3f);
        Assert.Equal((false, false), (trap.isOn, fire.activeSelf));
        Frames(2f);
        trap.OnTriggerEnter(walker.GetComponent<Collider>());
        Assert.True(fire.activeSelf);
        Frames(2.5f);
        Assert.Equal((false, false), (trap.isOn, fire.activeSelf));
        Gone(trap, fire, walker);
    }
}
