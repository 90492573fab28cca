/*
 * Covers skills, combos and buffs. The host-run tests play scripted input and split the output at
 * each command, so one step's log and screen can be checked alone. The in-process tests build a
 * Player through StageTests, swap it in as Player.Singleton and put the old one back in finally.
 * The BuffList tests build a BuffConfig from given weights and record the add and remove events it
 * raises. The last test checks when the host's Animation calls back on a clip that is already
 * partway through.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>
    /// A tap that begins a run, then one second of frames before any skill input.
    /// </summary>
    const string Start = "click MainWindow/main/touchBeginLoader\nframes 60\n";
    // Stage 1 as a player goes: the first section as in HostRun, then in the second both enemies pushed off at once.
    const string Play = "drag 375 400 275 400 10\nframes 12\nrelease\nframes 100\ndrag 375 400 445 470 10\nframes 25\n";

    [Fact]
    public void EnergyAdShowsTheSkillButtonAndTheSkillHidesIt()
    {
        // The first press finds no skill button. The energy button asks for a video ad, after
        // which the skill button exists and its press logs no host error. A third press, 60 frames
        // later, finds the button gone again.
        string output = HostRun.Run(Start + "press skillButton\npress energyButton\nframes 5\npress skillButton\nframes 60\n"
            + "press skillButton\nquit\n");
        Assert.Matches(@"(?s)> press skillButton\n\[Host\] no active object skillButton\n.*> press energyButton\n"
            + @"(\[[^\n]*\n)*\[Log\] \[Android\] [^\n]*ShowVideoAd.*> frames 5\n.*> press skillButton\n(\[(?!Host)[^\n]*\n)*--- screen ---.*"
            + @"> press skillButton\n\[Host\] no active object skillButton\n", output);
    }

    [Fact]
    public void KillsInARowCountTheComboWhichHidesWhenItsTimeRunsOut()
    {
        // Drops the last section of the stage-1 script so that Play can replace it with its
        // two-enemy push.
        string first = HostRun.WinStage1.Remove(HostRun.WinStage1.LastIndexOf(HostRun.Section));
        // Splitting at each prompt leaves one command and its output per element. The indices
        // below follow the command order, so any change to WinStage1 or Play shifts them.
        string[] steps = HostRun.Run(first + Play + "frames 320\nquit\n").Split("\n> ");
        string combo = @"(?s).*\n  combo \[Component\]\n    coinTxt \[TextField\] ""x{0}""\n    timeImage \[Image\]\n    timeTxt \[TextField\] ""{1}""";
        Assert.DoesNotContain("  combo [Component]", steps[16]);
        // After the second push's 25 frames, two kill logs step the combo from x1 to x2, and the
        // combo shows x2 with 5 on its timer. Step 25, the 320 frames, has it gone.
        Assert.Matches(string.Format("^frames 25\n\\[Log\\] coinTxt\\.text:x1\n\\[Log\\] coinTxt\\.text:x2\n" + combo, 2, 5), steps[24]);
        Assert.DoesNotContain("  combo [Component]", steps[25]);
    }

    // Saved at stage 12, on a copy of the host whose BuffConfig offers a buff at every start (ShowBuffWeight 100).
    [Fact]
    public void TheBuffOfferShowsAtARunsStartPastStage10AndNoBtnHidesIt()
    {
        string host = HostRun.CopyWithScene("\"type\": \"BuffConfig\",", "\"type\": \"BuffConfig\", \"ShowBuffWeight\": 100,");
        // steps[2] is the first 60 frames and shows the offer on a stage-12 run. steps[3], after
        // noBtn, has no buffComp on its screen. steps[4] shows that adBtn can no longer be
        // touched.
        string[] steps = HostRun.Run(Start + "click MainWindow/buffComp/noBtn\nclick MainWindow/buffComp/adBtn\nquit\n", HostRun.Seed("1000,12|"), host).Split("\n> ");
        Assert.Matches(@"(?s)^frames 60\n.*curLevelId:12,.*\n  buffComp \[Component\] move=0\n    iconLoader \[Loader\] ui://Main/btn_buff_", steps[2]);
        Assert.DoesNotContain("buffComp", steps[3].Substring(steps[3].IndexOf("--- screen ---")));
        Assert.StartsWith("click MainWindow/buffComp/adBtn\n[Host] MainWindow/buffComp/adBtn cannot be touched now", steps[4]);
    }

    [Fact]
    public void ReleasingAtFullEnergyCastsTheFirstSkillAndSetComboSetsTheCount()
    {
        StageTests.LoadData();
        Player old = Player.Singleton;
        Player player = Player.Singleton = StageTests.MakePlayer();
        player.weapon.weaponConfig = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(1);
        // isSkilling keeps the weapon's own part out: only the skill's table row (cd 1 for skill1, 2 for skill2) counts.
        player.isSkilling = true;
        try
        {
            // At 50 energy, UseSkill casts the skill with cd 2; at 100 it casts the one with cd 1.
            // ResetSkillCD clears the first cast's cd before the second reading is taken.
            player.energy = 50;
            player.UseSkill();
            float regular = player.skillCD;
            player.ResetSkillCD();
            player.energy = 100;
            player.UseSkill();
            Assert.Equal((2f, 1f), (regular, player.skillCD));
        }
        finally
        {
            // Runs even on failure, so the previous Player.Singleton is back in place for later
            // tests.
            player.energy = 0;
            Object.DestroyImmediate(player.gameObject);
            Player.Singleton = old;
        }
        // SetCombo(7) must set the count and leave energy untouched. ResetCombo then clears the
        // shared GameData combo.
        float energy = GameData.Singleton.energy;
        GameData.Singleton.SetCombo(7);
        Assert.Equal((7, energy), (GameData.Singleton.comboCount, GameData.Singleton.energy));
        GameData.Singleton.ResetCombo();
    }

    // The three-weapon spin hides the weapon and sets drag animation 2 for 5 s; stopped after 2 s, both come back.
    [Fact]
    public void StoppingTheThreeWeaponSpinShowsTheWeaponAgain()
    {
        StageTests.LoadData();
        Player old = Player.Singleton;
        Player player = Player.Singleton = StageTests.MakePlayer();
        Weapon weapon = player.weapon;
        (weapon.weaponConfig, weapon.bullets, weapon.weaponObj) = (Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(1), new List<Bullet>(), new GameObject("spinWeapon"));
        Bullet bullet = new GameObject("spinBullet").AddComponent<Bullet>();
        bullet.bulletInfo = new SkillInfo { bInfo = new BulletInfo { name = "spinBullet" } };
        try
        {
            weapon.UseSkill_ThreeWeaponRotateFollow(bullet, 0, 0, true);
            Assert.Equal((false, 2), (weapon.weaponObj.activeSelf, player.dragMoveAnim));
            // 120 frames is the 2 s, well inside the 5 s length, so the restore seen next comes
            // from StopSkill and not from the spin running out.
            HostRun.Frames(120);
            weapon.StopSkill();
            Assert.Equal((true, 1), (weapon.weaponObj.activeSelf, player.dragMoveAnim));
        }
        finally
        {
            // All three objects are destroyed and the old singleton restored, even when an
            // assertion fails.
            System.Array.ForEach(new[] { player.gameObject, weapon.weaponObj, bullet.gameObject }, Object.DestroyImmediate);
            Player.Singleton = old;
        }
    }

    /// <summary>
    /// Filled by the listeners Buffs adds, each buff type stored as an int, in the order the events
    /// arrive.
    /// </summary>
    static readonly List<int> Added = new List<int>(), Removed = new List<int>();

    static BuffList Buffs(params int[] weights)
    {
        var config = new GameObject("BuffConfig").AddComponent<BuffConfig>();
        // Each weight becomes a buff of type index + 1 lasting 10 s. For example, weights (1, 99,
        // 0, 0) give type 1 weight 1 and type 2 weight 99.
        config._items = weights.Select((w, i) => new BuffItem { type = (BuffType)(i + 1), time = 10, weight = w }).ToList();
        config.Init();
        // Events 427 and 428 feed Added and Removed. The listeners are added only while both lists
        // are empty, and the lists are then cleared so that each test starts with nothing
        // recorded.
        if (Added.Count == 0 && Removed.Count == 0)
        {
            EventDispatcher.Singleton.AddListener(427, (id, para) => Added.Add((int)(BuffType)para));
            EventDispatcher.Singleton.AddListener(428, (id, para) => Removed.Add((int)(BuffType)para));
        }
        Added.Clear();
        Removed.Clear();
        return new BuffList();
    }

    [Fact]
    public void BuffListAddsOnceRemovesAndExpires()
    {
        BuffList buffs = Buffs(10, 10, 10, 10);
        // The second speedup is ignored. items holds speedup then bati, in the order added, and
        // Added shows one event each: speedup as 2, bati as 1.
        buffs.AddBuff(BuffType.speedup);
        buffs.AddBuff(BuffType.speedup);
        buffs.AddBuff(BuffType.bati);
        Assert.Equal(new[] { BuffType.speedup, BuffType.bati }, buffs.items.Select(b => b.type));
        // A 10 s buff that was just added has 9 to 10 s left.
        Assert.InRange(Tools.GetRemainTime(buffs.GetBuffItem(BuffType.speedup).endTime), 9, 10);
        Assert.Equal(new[] { 2, 1 }, Added);

        buffs.RemoveBuff(BuffType.speedup);
        Assert.Equal(new[] { 2 }, Removed);
        Assert.False(buffs.ContainBuff(BuffType.speedup));

        BuffItem bati = buffs.GetBuffItem(BuffType.bati);
        // A buff that is not yet due stays. Once its endTime is a second in the past, the check
        // drops it and sets its endTime to -1.
        buffs.CheckBuffIsEnd();
        Assert.True(buffs.ContainBuff(BuffType.bati));
        bati.endTime = System.DateTime.Now.AddSeconds(-1).ToFileTimeUtc();
        buffs.CheckBuffIsEnd();
        Assert.Empty(buffs.items);
        Assert.Equal(-1, bati.endTime);
    }

    [Fact]
    public void BuffListPicksByWeightAmongBuffsNotHeld()
    {
        BuffList buffs = Buffs(1, 99, 0, 0);
        // Speedup holds 99 of the total weight of 100, so about 198 of 200 draws are expected; the
        // range from 180 allows for chance.
        int speedups = Enumerable.Range(0, 200).Count(i => buffs.GetRandomBuff().type == BuffType.speedup);
        Assert.InRange(speedups, 180, 200);

        // With speedup, zoomIn and infEnergy held, only bati is left to draw even though its
        // weight is 1. Holding all four makes GetRandomBuff return null.
        buffs.AddBuff(BuffType.speedup);
        buffs.AddBuff(BuffType.zoomIn);
        buffs.AddBuff(BuffType.infEnergy);
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(BuffType.bati, buffs.GetRandomBuff().type));
        buffs.AddBuff(BuffType.bati);
        Assert.Null(buffs.GetRandomBuff());
    }

    [Fact]
    public void BuffListEndTimeSurvivesAReload()
    {
        BuffList buffs = Buffs(10, 10, 10, 10);
        buffs.AddBuff(BuffType.zoomIn);
        buffs.AddBuff(BuffType.infEnergy);
        // endTime is a UTC file time, so setting it 5 s in the past makes infEnergy expire at the
        // next check.
        buffs.GetBuffItem(BuffType.infEnergy).endTime = System.DateTime.Now.AddSeconds(-5).ToFileTimeUtc();
        long end = buffs.GetBuffItem(BuffType.zoomIn).endTime;

        // A JsonUtility round trip must keep endTime as the same long. The check that follows
        // drops the expired buff.
        BuffList loaded = JsonUtility.FromJson<BuffList>(JsonUtility.ToJson(buffs));
        loaded.CheckBuffIsEnd();
        Assert.Equal(new[] { BuffType.zoomIn }, loaded.items.Select(b => b.type));
        Assert.Equal(end, loaded.items[0].endTime);
        Added.Clear();
        // Raises an add event again for each held buff. Only zoomIn remains, and it shows as 3.
        loaded.DispathAllBuff();
        Assert.Equal(new[] { 3 }, Added);
    }

    [Fact]
    public void AnAnimationCallbackWaitsForTheRestOfAClipAlreadyPartway()
    {
        Animation anim = new GameObject("animProbe").AddComponent<Animation>();
        // The clip string names attack with a length of 2 s.
        anim.clips = new[] { "attack:2" };
        anim.Play("attack");
        HostRun.Frames(60);
        // Half of the 2 s clip is left: the callback comes 0.3 s before its end, 0.7 s on.
        bool called = false;
        anim.PlayAnim("attack", () => called = true);
        // 0.7 s is 42 frames at 60 per second. 36 frames (0.6 s) falls short of it, and 48 frames
        // (0.8 s) goes past it.
        HostRun.Frames(36);
        Assert.False(called);
        HostRun.Frames(12);
        Assert.True(called);
        Object.DestroyImmediate(anim.gameObject);
    }
}
