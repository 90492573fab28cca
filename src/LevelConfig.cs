/*
 * Builds the level table from config data and makes levels on demand for ids that have no
 * configured entry. InitConfig fills the per-level difficulty rows, then the configured levels,
 * then the zone list. getLevel returns a configured level by id, or hands over to
 * CreateRandomLevel(int). Each generated level draws three zones by weighted random, one per
 * difficulty value in its row; a chosen zone loses weight, the others gain, and a difficulty's
 * weights are reloaded from config once none stays positive. An unconfigured id divisible by 5
 * becomes a gold level instead. Zone weights and preList are shared state that every generated
 * level changes.
 */
using Data.Beans;
using Data.Containers;
using System.Collections.Generic;
using UnityEngine;

public class LevelConfig : SingletonTemplate<LevelConfig>
{

    [SerializeField]
    public List<LevelBean> configList;

    /// <summary>
    /// Working copies of the zone configs; their weight fields change as zones are drawn, so they
    /// can differ from the container values.
    /// </summary>
    private List<ZoneBean> zoneList;

    /// <summary>
    /// Names of the zones used by the last generated level, passed in as the exclude list for the
    /// next draw.
    /// </summary>
    private List<string> preList;
    /// <summary>
    /// 初始化配置表
    /// </summary>
    public void InitConfig()
    {
        // The difficulty rows are filled before the config lists are loaded; nothing else in
        // InitConfig depends on this order.
        CreateRandomLevel();
        InitConfigList();
        InitZoneList();
    }

    /// <summary>
    /// 初始化配置好的关卡
    /// </summary>
    private void InitConfigList()
    {
        var configValues = GameDataManager.Instance.t_levelContainer.getList();
        configList = new List<LevelBean>();
        for (int i = 0; i < configValues.Count; i++)
        {
            LevelBean configBean = new LevelBean();
            configBean.LoadWithConfig(configValues[i]);
            configList.Add(configBean);
        }
    }

    /// <summary>
    /// 所有区域
    /// </summary>
    private void InitZoneList()
    {
        var configValues = GameDataManager.Instance.t_zoneContainer.getList();
        zoneList = new List<ZoneBean>();
        for (int i = 0; i < configValues.Count; i++)
        {
            ZoneBean configBean = new ZoneBean();
            configBean.LoadWithConfig(configValues[i]);
            zoneList.Add(configBean);
        }
        // Created here, so CreateRandomLevel(int) needs InitConfig to have run first or preList is
        // still null.
        preList = new List<string>(3);
    }

    /// <summary>
    /// 随机关卡剩余词库
    /// </summary>
    private List<List<int>> randomLevel = new List<List<int>>();

    /// <summary>
    /// 初始化随机关卡，每个关卡有3个小关卡，第小关卡分随机选用（简单，一般，困难作为属性+调整），据此数据创建关卡数据
    /// </summary>
    public void CreateRandomLevel()
    {
        // Each row holds three difficulty values, one per sub level, matched against ZoneBean.hard
        // in GetRandomZone.
        randomLevel.Add(new List<int>(3) { 1, 1, 1 });
        randomLevel.Add(new List<int>(3) { 1, 2, 1 });
        randomLevel.Add(new List<int>(3) { 1, 1, 1 });
        randomLevel.Add(new List<int>(3) { 1, 2, 3 });
        randomLevel.Add(new List<int>(3) { 1, 1, 1 });
        randomLevel.Add(new List<int>(3) { 1, 2, 1 });
    }

    /// <summary>
    /// 获得关卡数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public LevelBean getLevel(int level)
    {
        // A negative id or a table not yet loaded gives null instead of a generated level.
        if (configList == null || level < 0)
        {
            return null;
        }
        // Linear search by t_id; the list position does not matter.
        foreach (var item in configList)
        {
            if (item.t_id == level)
            {
                return item;
            }
        }
        // A generated level is not stored, so asking for the same id again draws new zones.
        return CreateRandomLevel(level);
    }

    /// <summary>
    /// 获得子关卡
    /// </summary>
    /// <param name="bean"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string getSmallLevel(LevelBean bean, int index)
    {
        if (bean == null)
        {
            return null;
        }
        // Any index other than 0 or 1, negative ones included, falls through to small3.
        if (index == 0)
        {
            return bean.small1;
        }
        if (index == 1)
        {
            return bean.small2;
        }
        else
        {
            return bean.small3;
        }
    }

    /// <summary>
    /// 获得子关卡数量
    /// </summary>
    /// <param name="bean"></param>
    /// <returns></returns>
    public static int GetSmallLevelCount(LevelBean bean)
    {
        if (bean == null)
        {
            return 0;
        }
        // Counts filled slots in order and stops at the first one that is empty or "0"; for
        // example small1 set, small2 "0" and small3 set gives 1.
        if (string.IsNullOrEmpty(bean.small1) || bean.small1 == "0")
        {
            return 0;
        }
        if (string.IsNullOrEmpty(bean.small2) || bean.small2 == "0")
        {
            return 1;
        }
        if (string.IsNullOrEmpty(bean.small3) || bean.small3 == "0")
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// 根据随机关卡词库生成关卡数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public LevelBean CreateRandomLevel(int level)
    {
        // Checked before the random path, so a multiple of 5 never uses the difficulty rows.
        if ((level % 5) == 0)
        {
            return CreateGoldRandomLevel(level);
        }
        //随机关卡
        int randomIndex = level - configList.Count;
        // Parsed as (randomIndex % Count) - 1. With 20 configured levels and 6 rows, level 23
        // gives 3 % 6 - 1 = 2, the third row; level 26 gives 6 % 6 - 1 = -1, which the next check
        // maps to the last row.
        randomIndex = randomIndex % randomLevel.Count - 1;
        if (randomIndex < 0)
        {
            randomIndex = randomLevel.Count - 1;
        }
        List<int> randomList = randomLevel[randomIndex];
        LevelBean result = new LevelBean();
        result.type = 1;
        result.t_id = level;
        result.name = string.Empty;
        // exclude and preList are the same list object, so clearing preList also clears exclude.
        List<string> exclude = preList;
        preList.Clear();
        for (int i = 0; i < 3; i++)
        {
            // Draws with randomList[i] as the difficulty for sub level i.
            ZoneBean zoneBean = GetRandomZone(randomList[i], exclude);
            if (i == 0)
            {
                result.small1 = zoneBean.name;
            }
            else if (i == 1)
            {
                result.small2 = zoneBean.name;
            }
            else if (i == 2)
            {
                result.small3 = zoneBean.name;
            }
            // Records this level's zone names so the next generated level can exclude them.
            preList.Add(zoneBean.name);
        }
        return result;
    }

    /// <summary>
    /// 生成一个边缘附加关卡
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public LevelBean CreateGoldRandomLevel(int level)
    {
        // Picks an entry from the list by id / 5, wrapping around; level 15 with a four-entry list
        // gives 3 % 4 = 3, the fourth entry.
        int randomIndex = level / 5;
        string[] goldList = GetGreenCoinBean().text.Split(',');
        int less = randomIndex % goldList.Length;
        LevelBean result = new LevelBean();
        result.type = (int)LevelType.GOLD;
        result.t_id = level;
        result.name = "";
        result.small1 = goldList[less];

        //try get sameType
        var same = GetSameTypeBean(result.type);
        // Copies the tip icon from the first configured level of the gold type, if one exists.
        if (same != null)
        {
            result.tipIcon = same.tipIcon;
        }
        return result;
    }

    /// <summary>
    /// Asks for the entry with value 1 while greenCoin is below levelMaxGreenCoin, and for value 0
    /// once it is not.
    /// </summary>
    public t_anythingBean GetGreenCoinBean()
    {
        return GetGreenCoinBean(SingletonTemplate<GameData>.Singleton.greenCoin < SingletonTemplate<GameData>.Singleton.levelMaxGreenCoin ? 1 : 0);
    }

    public t_anythingBean GetGreenCoinBean(int greenCoinCount)
    {
        // Only these two container keys are checked, in this order; the first whose value rounds
        // to greenCoinCount wins, otherwise null.
        List<int> greenCoinKey = new List<int>(2) { 5, 8 };
        for (int i = 0; i < greenCoinKey.Count; i++)
        {
            t_anythingBean result = GameDataManager.Instance.t_anythingContainer.GetBean(greenCoinKey[i]);
            if (Mathf.RoundToInt(result.value) == greenCoinCount)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first raw config row with this type, in container order.
    /// </summary>
    public t_levelBean GetSameTypeBean(int type)
    {
        var levelList = GameDataManager.Instance.t_levelContainer.getList();
        foreach (var item in levelList)
        {
            if (item.type == type)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Weighted random draw among zones of one difficulty that are not in exclude and have positive
    /// weight.
    /// </summary>
    private ZoneBean GetRandomZone(int hard, List<string> exclude)
    {
        // Reloads this difficulty's weights if they have all run out, so a draw normally has
        // candidates.
        CheckIsLessAndReset(hard);
        int sumWeight = 0;
        // Built from the shared zoneList, so the weight changes below stick to the stored zones.
        List<ZoneBean> canUseList = zoneList.FindAll(item => !exclude.Contains(item.name));
        //计算同hard 且 weight>0的权重之和
        for (int i = 0; i < canUseList.Count; i++)
        {
            ZoneBean item = canUseList[i];
            if (item.hard == hard && item.weight > 0)
            {
                sumWeight += item.weight;
            }
        }
        //获取随机权重
        int randomWeight = UnityEngine.Random.Range(0, sumWeight);
        ZoneBean result = null;
        int weight = 0;
        for (int i = 0; i < canUseList.Count; i++)
        {
            ZoneBean item = canUseList[i];
            if (item.hard == hard && item.weight > 0)
            {
                weight += item.weight;
                // Cumulative weights pick the zone. With weights 50, 30, 20 and a roll of 60, the
                // first fails (60 < 50 is false) and gets +5, the second hits (60 < 80) and drops
                // from 30 to 0, and the third gets +5.
                if (result == null && randomWeight < weight)
                {
                    // Lowering the winner and raising every other candidate keeps recently used
                    // zones from being drawn again soon.
                    item.weight -= 30;
                    result = item;
                }
                else
                {
                    item.weight += 5;
                }
            }
        }
        // Happens when no candidate of this difficulty was left after exclusion; the fallback
        // ignores both difficulty and exclude.
        if (result == null)
        {
            //所有还等于0了，随便给个吧
            result = zoneList[UnityEngine.Random.Range(0, zoneList.Count)];
        }
        return result;
    }

    /// <summary>
    /// Counts positive-weight zones of this difficulty over the whole zone list, ignoring any
    /// exclusion.
    /// </summary>
    public void CheckIsLessAndReset(int hard)
    {
        int count = 0;
        for (int i = 0; i < zoneList.Count; i++)
        {
            ZoneBean item = zoneList[i];
            if (item.hard == hard && item.weight > 0)
            {
                count++;
            }
        }
        if (count <= 0)
        {
            //还原成初始值
            for (int i = 0; i < zoneList.Count; i++)
            {
                ZoneBean item = zoneList[i];
                if (item.hard == hard)
                {
                    // Reloads each matching zone from its config row by id, which puts its weight
                    // back to the configured value.
                    var bean = GameDataManager.Instance.t_zoneContainer.GetBean(item.id);
                    item.LoadWithConfig(bean);
                }
            }

        }
    }
}
