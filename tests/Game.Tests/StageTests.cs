using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static HostRun;

// Play a stage to its end (issue 10): start, move, push the section's enemies off the ground, pass both sections
// of stage 1 over the bridges, win and go on to stage 2. Then the rules it rests on.
public class StageTests
{
    const string Play = HostRun.WinStage1 + "click GameEndWindow/nextBtn\nframes 60\nquit\n";

    [Fact]
    public void PushingBothSectionsClearWinsTheStageAndStartsTheNext()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(Play, dir);
        Assert.DoesNotContain("Exception", output);
        Assert.Matches("(?s)PLAYER MOVE.*MainWindow \\[Window\\] pageCtr=1", Step(output, "frames 60"));
        // Each section: two kills make the combo x1, x2 with a running countdown, then all are dead.
        foreach (int section in new[] { 0, 1 })
        {
            string kills = Step(output, "frames 220", section);
            Assert.Matches("(?s)coinTxt.text:x1.*coinTxt.text:x2.*：" + section + "count:0 / 2", kills);
            Assert.Matches("combo \\[Component\\]\\s+coinTxt \\[TextField\\] \"x2\"\\s+timeImage \\[Image\\]\\s+timeTxt \\[TextField\\] \"[1-5]\"", kills);
        }
        // The first bridge passes section 0 and brings section 1's enemies; the end bridge passes the stage.
        Assert.Matches("(?s)loadNext level.*通关小关：0.*LevelObj level_1_2\\(Clone\\) level :1 - 1.*DoBirthEnemy 1", Step(output, "frames 300"));
        string win = Step(output, "frames 360");
        Assert.Matches("(?s)通关大关：1.*GameEndWindow \\[Window\\] state=0 .*levelCmpTxt \\[TextField\\] \"level 1\"", win);
        Assert.Matches("killTxt \\[TextField\\] \"\\+4\"\\s+goldTxt \\[TextField\\] \"\\+20\"\\s+comboTxt \\[TextField\\] \"X2\"", win);
        string next = Step(output, "frames 60", 1);
        Assert.Contains("LevelObj level_1_2(Clone) level :2 - 0", output);
        Assert.Contains("level2Btn [Button] status=2", next);
        Assert.DoesNotContain("GameEndWindow [Window]", next);
        Assert.Contains("1000,2|", File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
        // The host prints no camera: the win's turn to the end bridge's winCamera and nextBtn's start turn are played
        // here on a camera set as in the boot scene; it frames the player at the win and faces the stage again after.
        GameObject cam = new GameObject("stageCamera"), target = new GameObject("stageTarget");
        (cam.transform.position, cam.transform.eulerAngles) = (new Vector3(0, 9, -8), new Vector3(48, 0, 0));
        CameraCtr camera = cam.AddComponent<CameraCtr>();
        (camera.enabled, camera.target, camera.offset, camera.originRotateX) = (false, target.transform, cam.transform.position, 48);
        PushGameCtr.Singleton.endBridge = Object.Instantiate(Resources.Load<GameObject>("level/endBridge"));
        target.transform.position = PushGameCtr.Singleton.endBridge.transform.Find("gamePassCheck").position;
        try
        {
            camera.PlayWinAnim();
            Frames(40);
            Vector3 seen = cam.AddComponent<Camera>().WorldToScreenPoint(target.transform.position);
            Assert.True(seen.z > 0 && seen.x > 0 && seen.x < 750 && seen.y > 0 && seen.y < 1334);
            camera.PlayStartAnim();
            Frames(40);
            Assert.InRange(Vector3.Angle(Quaternion.Euler(48, 0, 0) * Vector3.forward, cam.transform.forward), 0f, 0.1f);
        }
        finally
        {
            System.Array.ForEach(new[] { cam, target, PushGameCtr.Singleton.endBridge }, Object.DestroyImmediate);
        }
    }

    [Fact]
    public void LevelsPastTheTableAreGoldEveryFifthAndTakeZonesByDifficulty()
    {
        LoadData();
        var config = new LevelConfig();
        config.InitConfig();
        var hard = Data.Containers.GameDataManager.Instance.t_zoneContainer.getList().ToDictionary(z => z.name, z => z.hard);
        Assert.All(new[] { 10, 15, 20 }, id => Assert.Equal((2, 1, "level_gold"),
            (config.getLevel(id).type, LevelConfig.GetSmallLevelCount(config.getLevel(id)), config.getLevel(id).small1.Substring(0, 10))));
        // Past the 6 table rows the difficulty rows cycle: 7 -> 1,1,1 (three different zones), 8 -> 1,2,1, 16 -> 1,2,3.
        LevelBean l7 = config.getLevel(7), l8 = config.getLevel(8), l16 = config.getLevel(16);
        Assert.Equal((1, 1, 1, 3), (hard[l7.small1], hard[l7.small2], hard[l7.small3], new[] { l7.small1, l7.small2, l7.small3 }.Distinct().Count()));
        Assert.Equal((1, 2, 1, 1), (hard[l8.small1], hard[l8.small2], hard[l8.small3], l8.type));
        Assert.Equal((1, 2, 3), (hard[l16.small1], hard[l16.small2], hard[l16.small3]));
    }

    internal static void LoadData()
    {
        Data.Containers.GameDataManager.Instance.loadAll(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Data", "data.bytes")));
        LevelConfig.Singleton.InitConfig();
    }

    // A stand-in player at the origin (its component off, so only its transform and fields count).
    internal static Player MakePlayer()
    {
        GameObject go = new GameObject("stagePlayer"), follow = new GameObject("followNode");
        new GameObject("weapon").transform.SetParent(go.transform);
        follow.transform.SetParent(go.transform);
        follow.transform.localPosition = new Vector3(0, 0, 1.5f);
        Player player = go.AddComponent<Player>();
        (player.enabled, player.followNode, player.isInSafeArea, player.state) = (false, follow, false, Player.PlayerState.idle);
        return player;
    }

    [Fact]
    public void KillsCountOnlyForTheCurrentSectionAndTheTriggerPassesSectionThenStage()
    {
        LoadData();
        PushGameCtr ctr = PushGameCtr.Singleton;
        Player old = Player.Singleton;
        (int id, int index) keep = (ctr.curLevelId, ctr.curLevelIndex);
        Player.Singleton = MakePlayer();
        GameObject section = new GameObject("section"), group = new GameObject("group");
        group.transform.SetParent(new GameObject("enemyNode").transform);
        group.transform.parent.SetParent(section.transform);
        new GameObject("enemy_1").transform.SetParent(group.transform);
        new GameObject("enemy_2").transform.SetParent(group.transform);
        ctr.curLevelId = 2;
        ctr.levels[ctr.ConverLevelKey(2, 1)] = section;
        var sent = new System.Collections.Generic.List<string>();
        EventAction record = (evt, para) => sent.Add(evt + ":" + para);
        int[] events = { EventID.KillAllMonster, EventID.LevelPass, EventID.BigLevelPass };
        System.Array.ForEach(events, evt => EventDispatcher.Singleton.AddListener(evt, record));
        LevelPassTrigger trigger = new GameObject("gamePassCheck").AddComponent<LevelPassTrigger>();
        try
        {
            trigger.SetLevel(LevelConfig.Singleton.getLevel(2), 1);
            Assert.Equal((2, 2), (trigger.totalEnemyCount, trigger.remainEnemyCount));
            ctr.curLevelIndex = 0;
            EventDispatcher.Singleton.DispatchEvent(EventID.KillEnemy, 1);
            ctr.curLevelIndex = 1;
            EventDispatcher.Singleton.DispatchEvent(EventID.KillEnemy, 0);
            EventDispatcher.Singleton.DispatchEvent(EventID.KillEnemy, 1);
            Assert.Equal(1, trigger.remainEnemyCount);
            EventDispatcher.Singleton.DispatchEvent(EventID.KillEnemy, 1);
            Assert.Equal(new[] { EventID.KillAllMonster + ":1" }, sent);
            // Stage 2 has three sections: index 1 passes a section, the last index passes the stage.
            trigger.NotifyTriggerLevelPass();
            trigger.smallLevelIndex = 2;
            trigger.NotifyTriggerLevelPass();
            Assert.Equal(new[] { EventID.KillAllMonster + ":1", EventID.LevelPass + ":1", EventID.BigLevelPass + ":2" }, sent);
        }
        finally
        {
            System.Array.ForEach(events, evt => EventDispatcher.Singleton.RemoveListener(evt, record));
            System.Array.ForEach(new[] { trigger.gameObject, section, Player.Singleton.gameObject }, Object.DestroyImmediate);
            ctr.levels.Remove(ctr.ConverLevelKey(2, 1));
            (ctr.curLevelId, ctr.curLevelIndex, Player.Singleton) = (keep.id, keep.index, old);
        }
    }

    [Fact]
    public void AnEnemyChasesAPlayerWithinAttackRangeAndDropsTheChaseBeyondTwelve()
    {
        PushGameCtr ctr = PushGameCtr.Singleton;
        (Player old, BattleState state) = (Player.Singleton, ctr.state);
        Player player = Player.Singleton = MakePlayer();
        ctr.state = BattleState.Running;
        GameObject go = new GameObject("chaser");
        go.AddComponent<CapsuleCollider>();
        Enemy enemy = go.AddComponent<Enemy>();
        (enemy.enabled, enemy.body, enemy.agent, enemy.state) = (false, go.AddComponent<Rigidbody>(), go.AddComponent<NavMeshAgent>(), Enemy.EnemyState.move);
        enemy.body.useGravity = false;
        EnemyAI ai = go.AddComponent<EnemyAI>();
        ai.unit = enemy;
        try
        {
            go.transform.position = new Vector3(0, 0, 8);
            ai.StartAI();
            Frames(30);
            Assert.Equal((EnemyAI.EnemyAIState.start, new Vector3(0, 0, 8)), (ai.state, go.transform.position));
            go.transform.position = new Vector3(0, 0, 5);
            Frames(60);
            Assert.Equal((EnemyAI.EnemyAIState.followTarget, player.followNode.transform), (ai.state, ai.target));
            Assert.InRange(go.transform.position.z, 1.5f, 3.5f);
            player.transform.position = new Vector3(0, 0, -20);
            Frames(30);
            Assert.Equal((EnemyAI.EnemyAIState.start, true), (ai.state, enemy.agent.isStopped));
        }
        finally
        {
            System.Array.ForEach(new[] { go, player.gameObject }, Object.DestroyImmediate);
            (Player.Singleton, ctr.state) = (old, state);
        }
    }

    // A drag steers by the joystick's delta; once the finger lifts and the drag stops, the delta is gone.
    [Fact]
    public void AReleasedJoystickStopsSteering()
    {
        Joystick joy = new GameObject("stageJoystick").AddComponent<Joystick>();
        (joy.area, joy.center) = (new GameObject("area").transform, new GameObject("center").transform);
        try
        {
            for (int i = 0; i < 10; i++)
            {
                joy.UpdatePos(new Vector2(375, 400), new Vector2(275, 400));
                Frames(1);
            }
            Assert.True(joy.curDelta.x < -50);
            joy.StopDrag();
            Frames(10);
            Assert.Equal(Vector3.zero, joy.curDelta);
        }
        finally
        {
            System.Array.ForEach(new[] { joy.gameObject, joy.area.gameObject, joy.center.gameObject }, Object.DestroyImmediate);
        }
    }

    // Two fingers down 150 px apart, then spread to 170 and 190: the zoom gets the change of each move only, from the
    // first move on, and nothing once the fingers lift.
    [Fact]
    public void APinchZoomsByTheFingersMoveOnly()
    {
        var input = new InputManager();
        typeof(InputManager).GetField("isInit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(input, true);
        var zooms = new System.Collections.Generic.List<float>();
        input.RegisterZoomHandle((delta, dt) => zooms.Add(delta));
        foreach ((float gap, TouchPhase phase) in new[] { (150f, TouchPhase.Began), (170f, TouchPhase.Moved), (190f, TouchPhase.Moved), (190f, TouchPhase.Ended) })
        {
            Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(375 - gap / 2, 600), phase = phase },
                             new Touch { fingerId = 1, position = new Vector2(375 + gap / 2, 600), phase = phase });
            input.HandleInput(1f / 60);
        }
        Frames(1);
        input.HandleInput(1f / 60);
        Assert.Equal(new[] { 0f, 0f, 0.2f, 0f, 0f }, zooms);
    }

    // A shake started while one still runs ends where the camera rested before both; a follow camera given a new
    // target with a Rigidbody aims at its center of mass.
    [Fact]
    public void TheCameraRestsAfterTwoShakesAndFollowsANewTargetsCenterOfMass()
    {
        GameObject cam = new GameObject("shakeCamera"), follow = new GameObject("followCamera"), first = new GameObject("first"), second = new GameObject("second");
        cam.transform.position = new Vector3(0, 9, -8);
        ShakeCamera shake = cam.AddComponent<ShakeCamera>();
        second.transform.position = new Vector3(4, 0, 0);
        Rigidbody body = second.AddComponent<Rigidbody>();
        (body.useGravity, body.centerOfMass) = (false, new Vector3(0, 2, 0));
        RoleFollowTarget rig = follow.AddComponent<RoleFollowTarget>();
        rig.Init(first.transform);
        try
        {
            shake.Shake(0.5f, Vector3.one, 1f);
            Frames(3);
            shake.Shake(0.5f, Vector3.one, 1f);
            Frames(60);
            Assert.Equal(new Vector3(0, 9, -8), cam.transform.position);
            rig.target = second.transform;
            Frames(1);
            // Height 6 and distance 8 from the target's center of mass, 2 above its pivot.
            Assert.Equal(new Vector3(4, 8, -8), follow.transform.position);
        }
        finally
        {
            System.Array.ForEach(new[] { cam, follow, first, second }, Object.DestroyImmediate);
        }
    }

    // Movers without a walk clip: a Character coasting to a stop, a BodyMove that jumps and holds its facing on no input.
    [Fact]
    public void ACharacterStopsWithoutAnimationAndABodyMoveJumpsAndKeepsItsFacing()
    {
        DebugTool.Singleton ??= new GameObject("debugTool").AddComponent<DebugTool>();
        GameObject go = new GameObject("mover");
        Character character = go.AddComponent<Character>();
        character.enabled = false;
        character.SetCurSpeed(0.02f);
        character.SlowDown();
        character.Update();
        Assert.Equal(0f, character.curSpeed);

        BodyMove body = go.AddComponent<BodyMove>();
        (body.enabled, body.body) = (false, go.AddComponent<Rigidbody>());
        go.transform.eulerAngles = new Vector3(0, 90, 0);
        character.ApplyExtraTurnRotation(Vector3.zero);
        body.Move(Vector3.zero, false, false);
        Assert.InRange(Vector3.Angle(Vector3.right, go.transform.forward), 0f, 0.1f);
        body.Move(Vector3.right, false, true);
        Assert.Equal(10f, body.body.velocity.y);
        Object.DestroyImmediate(go);
    }

    // An enemy of the stage's kind, set up as the stage does (in zone 3, past the generator's lists that only a booted
    // game makes): below slowSpeed it slows, not speeds up (gravity kept); its death counts once and takes it away.
    [Fact]
    public void ASlowEnemyComesToRestAndADeadOneIsCountedOnceAndTakenAway()
    {
        DebugTool.Singleton ??= new GameObject("debugTool").AddComponent<DebugTool>();
        Enemy enemy = ResHelper.CreateModel("Enemy/enemy_1", Vector3.zero, null).GetComponent<Enemy>();
        enemy.enabled = false;
        enemy.Init(1, 3, true, false);
        int kills = 0;
        EventAction record = (evt, para) => kills++;
        EventDispatcher.Singleton.AddListener(EventID.enemyDead, record);
        try
        {
            enemy.body.velocity = new Vector3(0.05f, -1, 0);
            enemy.UpdateWalkAnim();
            Assert.InRange(enemy.body.velocity.x, 0f, 0.05f);
            Assert.Equal(-1f, enemy.body.velocity.y);

            enemy.HandleDeadState();
            enemy.HandleDeadUI();
            enemy.HandleDeadUI();
            Frames(1);
            Assert.Equal((1, true), (kills, enemy == null));
        }
        finally
        {
            EventDispatcher.Singleton.RemoveListener(EventID.enemyDead, record);
            if (enemy != null)
            {
                Object.DestroyImmediate(enemy.gameObject);
            }
        }
    }
}
