/*
 * Fires the attack "bullets" configured for each skill. `list` holds one SkillInfo per skill, and
 * HandleSkill looks an entry up by skillId. It then either re-initialises the fixed Bullet already
 * placed on that entry or spawns a model from "Bullet/" plus `bInfo.name` and initialises that.
 * Spawned bullets are placed by the entry's startPos and isLocal, and GetBulletByInfo applies the
 * same placement to a single BulletInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackBulletManager : MonoBehaviour
{
    public List<SkillInfo> list = new List<SkillInfo>();

    /// <summary>
    /// 是否受推动影响
    /// </summary>
    public bool isPushOnMove = true;

    public void Start()
    {
        // Turning the component off only stops Unity's per-frame callbacks; other scripts can
        // still call HandleSkill and the other public methods.
        this.enabled = false;
    }

    public Bullet HandleSkill(int configSkillId, int triggerSkillId)
    {
        // An unknown id makes GetBulletInfo return null, and the overload then returns null
        // without spawning anything.
        return HandleSkill(GetBulletInfo(configSkillId), triggerSkillId);
    }

    public SkillInfo GetBulletInfo(int skillId)
    {
        // This is a linear scan, so when skillIds repeat the first matching entry wins; with no
        // match the result is null.
        foreach (SkillInfo skill in list)
        {
            if (skill.skillId == skillId)
            {
                return skill;
            }
        }

        return null;
    }

    public float GetDelay(SkillInfo skillInfo)
    {
        // A fixed bullet fires at once, while a dynamic one waits for bInfo.delay; SkillInfo.delay
        // is not read here.
        if (skillInfo.bullet != null)
        {
            return 0;
        }

        return skillInfo.bInfo.delay;
    }

    /// <summary>
    /// 释放子弹
    /// </summary>
    /// <param name="skillInfo"></param>
    /// <param name="triggerSkillId"></param>
    public Bullet HandleSkill(SkillInfo skillInfo, int triggerSkillId)
    {
        if (skillInfo == null)
        {
            return null;
        }

        // A fixed bullet takes precedence, so bInfo is ignored whenever one is set, and Init
        // receives false to mark it as not spawned.
        if (skillInfo.bullet != null)
        {
            //处理固定模型子弹
            skillInfo.bullet.Init(skillInfo, false, triggerSkillId);
            return skillInfo.bullet;
        }

        // A dynamic bullet needs a model name to build its resource path, so a missing bInfo or an
        // empty name yields null.
        if (skillInfo.bInfo == null || string.IsNullOrEmpty(skillInfo.bInfo.name))
        {
            return null;
        }


        Transform parent = skillInfo.bInfo.isLocal ? skillInfo.bInfo.startPos : null;

        Vector3 pos = transform.position;
        // For example, with isLocal true and startPos set, the bullet is parented to startPos at a
        // zero offset and moves with it. With isLocal false it gets startPos's world position and
        // no parent. With startPos null it starts at this manager's position.
        if (skillInfo.bInfo.startPos != null)
        {
            pos = skillInfo.bInfo.isLocal ? Vector3.zero : skillInfo.bInfo.startPos.position;
        }

        //处理动态子弹
        GameObject go = ResHelper.CreateModel("Bullet/" + skillInfo.bInfo.name, pos, parent, skillInfo.bInfo.isLocal);
        Bullet bullet = go.GetOrAddComponent<Bullet>();
        // Passing true marks the bullet as spawned, unlike the false used on the fixed-bullet
        // path.
        bullet.Init(skillInfo, true, triggerSkillId);
        return bullet;
    }

    /// <summary>
    /// 释放单个动态子弹
    /// </summary>
    /// <param name="skill"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public Bullet GetBulletByInfo(BulletInfo info, SkillInfo skill, int triggerSkillId)
    {
        // This uses the same placement rules as HandleSkill, but it takes `info` (for example an
        // entry of bulletList) instead of skill.bInfo, and it checks neither the name nor the
        // delay.
        Transform parent = info.isLocal ? info.startPos : null;

        Vector3 pos = transform.position;
        if (info.startPos != null)
        {
            pos = info.isLocal ? Vector3.zero : info.startPos.position;
        }

        //处理动态子弹
        GameObject go = ResHelper.CreateModel("Bullet/" + info.name, pos, parent, info.isLocal);
        Bullet bullet = go.GetOrAddComponent<Bullet>();
        bullet.Init(skill, true, triggerSkillId);
        return bullet;
    }
}

[System.Serializable]
public class SkillInfo
{
    [Tooltip("技能配置表Id")]
    public int skillId;

    [Tooltip("子弹，适用近战且与武器相对固定的子弹")]
    public Bullet bullet;

    [Tooltip("子弹配合动作的相对延迟时间,延迟时间之后才有攻击行为")]
    public float delay;

    [Tooltip("技能说明备注")]
    public string desc;

    [Tooltip("动态子弹信息，固定子弹不需要配置")]
    [SerializeField]
    public BulletInfo bInfo;


    [Tooltip("动态子弹信息，固定子弹不需要配置")]
    [SerializeField]
    public List<BulletInfo> bulletList;

    [Tooltip("技能CD，-1表示没有技能CD")]
    public int cd = -1;

    [Tooltip("子弹存在时间，为了适配动作 禁用子弹时间 >0 表示经过该时间之后禁用子弹，<=0 : 动作完全释放完之后")]
    public float liveTime = 0.3f;

    [Tooltip("一次性释放子弹的个数")]
    public int bulletCount = 1;
}

[System.Serializable]
public class BulletInfo
{
    [Tooltip("子弹模型名字，适用动态发射的子弹")]
    public string name;

    [Tooltip("子弹释放的开始位置")]
    public Transform startPos;

    [Tooltip("子弹是否跟随角色移动：true:跟随 false:不跟随")]
    public bool isLocal;

    [Header("延迟释放时间")]
    public float delay;
}
