/*
 * Plays the visual effect configured for a skill. The entry is found by skillId in `list` and
 * placed by the same local/world rule used for bullets. It is turned to the player's current
 * rotation and, if it has a positive delay, played later through a LeanTween delayed call.
 * skillEftTimer keeps only the id of the newest pending call, so StopEftTimer cancels that call
 * alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackEffect : MonoBehaviour
{
    public List<EffectInfo> list = new List<EffectInfo>();
    /// <summary>
    /// -1 means no delayed effect is pending; the field is reset when the call fires or is stopped.
    /// </summary>
    public int skillEftTimer = -1;

    public void Start()
    {
        this.enabled = false;
    }

    public void attackEft()
    {
        // This only writes an error-level log line and spawns no effect.
        Debug.LogError("attackEftattackEftattackEftattackEftattackEft");
    }

    public void StopEftTimer()
    {
        LeanTween.cancel(skillEftTimer);
        skillEftTimer = -1;
    }

    public void HandleSkill(int skillId)
    {
        HandleSkill(GetEffectInfo(skillId));
    }

    public EffectInfo GetEffectInfo(int skillId)
    {
        foreach (EffectInfo item in list)
        {
            if (item.skillId == skillId)
            {
                return item;
            }
        }

        return null;
    }



    public void HandleSkill(EffectInfo eftInfo)
    {
        if (eftInfo == null || string.IsNullOrEmpty(eftInfo.name))
        {
            return;
        }

        // If isLocal is true, the effect is parented to effectPos at a zero offset; otherwise it
        // takes effectPos's world position, or this object's position when effectPos is null.
        Transform parent = eftInfo.isLocal ? eftInfo.effectPos : null;

        Vector3 pos = transform.position;
        if (eftInfo.effectPos != null)
        {
            pos = eftInfo.isLocal ? Vector3.zero : eftInfo.effectPos.position;
        }

        // The rotation comes from Player.Singleton, not from effectPos, so the effect faces the
        // way the player faces at the moment of the call.
        PlaySkillEft(eftInfo.skillId, eftInfo.delay, eftInfo.name, pos, Player.Singleton.transform.rotation,
            parent, eftInfo.isLocal, eftInfo.liveTime);

    }

    public void PlaySkillEft(int skillId, float delayTime, string eftName, Vector3 pos, Quaternion rotation, Transform parent,
        bool isLocal, float liveTime)
    {
        // A delay of zero or less plays the effect at once. Each delayed call replaces the stored
        // id, so an earlier pending call can no longer be reached through StopEftTimer.
        if (delayTime > 0)
        {
            skillEftTimer = LeanTween.delayedCall(delayTime, () =>
            {
                // The id is cleared before playing so the field never refers to a call that has
                // already fired.
                skillEftTimer = -1;
                PlaySkillEft(skillId, eftName, pos, rotation, parent, isLocal, liveTime);
            }).uniqueId;
            return;
        }

        PlaySkillEft(skillId, eftName, pos, rotation, parent, isLocal, liveTime);
    }

    public void PlaySkillEft(int skillId, string eftName, Vector3 pos, Quaternion rotation, Transform parent, bool isLocal,
        float liveTime)
    {
        GameObject go = ResHelper.PlayEft(eftName, pos, parent, isLocal, liveTime);
        // When PlayEft returns null nothing is attached or rotated; otherwise
        // SkillEftHideOnDisappear is ensured and the world rotation is set after spawning.
        if (go != null)
        {
            go.GetOrAddComponent<SkillEftHideOnDisappear>();
            go.transform.rotation = rotation;
        }

    }
}

[System.Serializable]
public class EffectInfo
{
    [Tooltip("技能配置表技能ID")]
    public int skillId;

    [Tooltip("特效名字")]
    public string name;

    [Tooltip("延迟播放时间")]
    public float delay;

    [Tooltip("特效出生位置")]
    public Transform effectPos;

    public bool isLocal;

    public string desc;

    [Tooltip("特效存在时间")]
    public float liveTime = 2;
}
