/*
 * Shakes the camera for a skill. ShakeSkill finds the ShakeInfo whose skillId matches and
 * schedules CameraCtr.Singleton.ShakeSkill after shakeDelay through LeanTween. `timer` holds the
 * id of the latest scheduled call so StopTimer can cancel it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillShake : MonoBehaviour
{
    public List<ShakeInfo> list;
    private int timer = 0;
    // Start is called before the first frame update
    public void Start()
    {
        this.enabled = false;
    }

    public ShakeInfo GetItem(int skillId)
    {
        // `list` has no initializer, so a component with nothing assigned simply finds no entry.
        if (list != null)
        {
            foreach (ShakeInfo item in list)
            {
                if (item.skillId == skillId)
                {
                    return item;
                }
            }
        }

        return null;
    }

    public void StopTimer()
    {
        LeanTween.cancel(timer);
        timer = -1;
    }

    /// <summary>
    /// 技能震动
    /// </summary>
    /// <param name="skillId"></param>
    public void ShakeSkill(int skillId)
    {
        ShakeInfo item = this.GetItem(skillId);
        if (item != null)
        {
            // Even a zero delay goes through delayedCall, and an unknown skillId schedules
            // nothing. A new call replaces the stored id of any earlier pending one.
            timer = LeanTween.delayedCall(item.shakeDelay, () =>
            {
                timer = -1;
                CameraCtr.Singleton.ShakeSkill(item);
            }).uniqueId;
        }
    }
}

[System.Serializable]
public class ShakeInfo
{

    [Tooltip("技能配置表技能ID")]
    public int skillId;

    [Tooltip("延迟播放时间")]
    public float shakeDelay;

    [Tooltip("震动时间")]
    public float shakeTime;

    [Tooltip("震动频率")]
    [Range(0, 1)]
    public float frequency = 1;

    [Tooltip("震动幅度")]
    public Vector3 shakeRange = Vector3.one;

}
