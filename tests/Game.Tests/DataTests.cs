/*
 * Checks that GameDataManager.loadAll reads the game's binary data into every table and steps past
 * blocks it cannot use. The first test loads the real data.bytes and compares each table's row
 * count and sample fields. The second test builds a small buffer by hand with the Int, Utf and
 * Block helpers, loads it, and then reloads the real file. loadAll fills the one shared
 * GameDataManager.Instance, so each test leaves the real data loaded for whatever runs next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Data.Containers;
using Xunit;

// The game's singletons (GameDataManager, the engine loop) are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    /// <summary>
    /// Reads Resources/Data/data.bytes beside the test binaries, so the file must be copied into
    /// the build output. A missing file makes File.ReadAllBytes throw and fails the test.
    /// </summary>
    static GameDataManager Load()
    {
        GameDataManager.Instance.loadAll(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "data.bytes")));
        return GameDataManager.Instance;
    }

    [Fact]
    public void LoadAllFillsEveryTable()
    {
        var d = Load();
        // Expected row counts, in the same order as the containers listed below.
        Assert.Equal(new[] { 2, 2, 10, 2, 3, 4, 1, 3, 8, 3, 6, 5, 3, 6, 2, 6, 5 }, new[] {
            d.t_adornContainer.getList().Count, d.t_adContainer.getList().Count, d.t_motionContainer.getList().Count,
            d.t_eftContainer.getList().Count, d.t_propContainer.getList().Count, d.t_slotIconContainer.getList().Count,
            d.t_slotGroupContainer.getList().Count, d.t_slotRewardContainer.getList().Count, d.t_anythingContainer.getList().Count,
            d.t_envColorContainer.getList().Count, d.t_languageContainer.getList().Count, d.t_skinContainer.getList().Count,
            d.t_weaponContainer.getList().Count, d.t_skillContainer.getList().Count, d.t_monsterContainer.getList().Count,
            d.t_levelContainer.getList().Count, d.t_zoneContainer.getList().Count });
        // The last field of each row is checked, so a misaligned read would show.
        Assert.Equal(("tree_1", 2), (d.t_adornContainer.GetBean(1).name, d.t_adornContainer.GetBean(1).y));
        Assert.Equal(("iv_inter_android", 2), (d.t_adContainer.GetBean(2).androidId, d.t_adContainer.GetBean(2).adType));
        Assert.Equal(("cheer", 200), (d.t_motionContainer.GetBean(2).animName, d.t_motionContainer.GetBean(2).coin));
        Assert.Equal((1.5f, 0), (d.t_eftContainer.GetBean(2).time, d.t_eftContainer.GetBean(2).coin));
        var gift = d.t_propContainer.GetBean(7);
        Assert.Equal(("gift_pack", 0, 0), (gift.icon, gift.values.Count, gift.buff.Count));
        // package.id and package.count are string lists. Comparing their concatenation checks both
        // lists and their order in one assertion.
        Assert.Equal(new[] { "5", "6", "100", "5" }, gift.package.id.Concat(gift.package.count));
        Assert.Equal(("slot_icon_4_blur", 0), (d.t_slotIconContainer.GetBean(4).blurIcon, d.t_slotIconContainer.GetBean(4).eftId));
        Assert.Equal(new[] { 40, 30, 20, 10 }, d.t_slotGroupContainer.GetBean(1).weight);
        Assert.Equal(10, int.Parse(d.t_slotRewardContainer.GetBean(3).reward.count[0]));
        Assert.Equal((1.5f, 3f, 80f, "level_gold_1"), (d.t_anythingContainer.GetBean(1).value,
            d.t_anythingContainer.GetBean(3).value, d.t_anythingContainer.GetBean(7).value, d.t_anythingContainer.GetBean(5).text));
        Assert.Equal(("B59CFF", "cedimian_03"), (d.t_envColorContainer.GetBean(3).fog, d.t_envColorContainer.GetBean(3).groundSide));
        Assert.Equal("扫帚", d.t_languageContainer.GetBean(1003).ch);
        Assert.Equal(("role3", 500), (d.t_skinContainer.GetBean(3).model, d.t_skinContainer.GetBean(3).coin));
        var w = d.t_weaponContainer.GetBean(3);
        Assert.Equal(("sweeper", 31, 1, 6, "03", 1, 20), (w.model, w.skill1, w.skill3, w.unlockLevel, w.anim, w.xifu, w.weight));
        var s = d.t_skillContainer.GetBean(32);
        Assert.Equal((2f, "sound_skill_2", 0.2f), (s.attackParams[0], s.audioName, s.audioDelay));
        Assert.Equal(("enemy_2", 0.5f), (d.t_monsterContainer.GetBean(2).name, d.t_monsterContainer.GetBean(2).aiSeekTargetUpdateTime));
        var l = d.t_levelContainer.GetBean(5);
        Assert.Equal((2, "level_gold_1", "0", "tip_gold", "bridge_adorn_1"), (l.type, l.small1, l.small2, l.tipIcon, l.bridgeAdornModel));
        Assert.Equal(new List<float> { 0, 0, -5.6f }, d.t_levelContainer.GetBean(1).initPos);
        Assert.Equal(("level_3_1", 3, 2), (d.t_zoneContainer.GetBean(5).name, d.t_zoneContainer.GetBean(5).hard, d.t_zoneContainer.GetBean(5).adornCount));
    }

    /// <summary>
    /// Four bytes, high byte first: 300 gives 00 00 01 2C.
    /// </summary>
    static byte[] Int(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    /// <summary>
    /// A two-byte big-endian byte length, then the UTF-8 bytes. Skip(2) keeps only the low half of
    /// Int, so only lengths up to 65535 fit. "Skip" gives 00 04 plus four bytes, and "跳过" gives 00
    /// 06 plus six.
    /// </summary>
    static byte[] Utf(string s) => Int(Encoding.UTF8.GetByteCount(s)).Skip(2).Concat(Encoding.UTF8.GetBytes(s)).ToArray();

    /// <summary>
    /// A 12-byte header (tag, body length in bytes, row count), then the body. Block(0, 7, new
    /// byte[5]) is 17 bytes.
    /// </summary>
    static byte[] Block(int tag, int rows, byte[] body) => Int(tag).Concat(Int(body.Length)).Concat(Int(rows)).Concat(body).ToArray();

    [Fact]
    public void EmptyAndUnknownBlocksAreSkippedByLength()
    {
        // The first block claims 7 rows over only 5 bytes, and the second has an unknown tag.
        // Unless both are skipped by their length, the last block (one row: id 9, then two
        // strings) is read from the wrong offset.
        byte[] data = Block(0, 7, new byte[5]).Concat(Block(12345, 1, new byte[] { 1, 2, 3 }))
            .Concat(Block(670122293, 1, Int(9).Concat(Utf("Skip")).Concat(Utf("跳过")).ToArray())).ToArray();
        GameDataManager.Instance.loadAll(data);
        var list = GameDataManager.Instance.t_languageContainer.getList();
        Assert.Equal((1, 9, "Skip", "跳过"), (list.Count, list[0].t_id, list[0].en, list[0].ch));
        // Reloads the real file so that later tests find the full tables again.
        Load();
    }
}
