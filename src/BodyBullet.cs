/*
 * Carries per-bullet settings: attack type, description, knockback time and distance, and a skill
 * id that only code sets. It also lets a holder switch the component on or off, or snap it under
 * another transform.
 */
using UnityEngine;
using Data.Beans;
using Data.Containers;
using DG.Tweening;

public class BodyBullet : MonoBehaviour
{
    [Tooltip("攻击类型")]
    public AttackType attackType = AttackType.pushStraight;

    [Tooltip("子弹描述")]
    public string desc;

    [Tooltip("怪物击退时间")]
    public float hitbackTime = 0.3f;

    [Tooltip("击退距离")]
    public float hitbackDis = 1.5f;
    /// <summary>
    /// Hidden from the Inspector, so it is only ever assigned from code.
    /// </summary>
    [HideInInspector]
    public int skillId;
    #region 
    // Start is called before the first frame update
    public void Start()
    {

    }

    public void Enable(bool able)
    {
        this.enabled = able;
    }

    /// <summary>
    /// Reparents first, then resets local rotation, position and scale. This places the bullet at
    /// the parent's origin, aligned with it and at unit local scale, whatever its world transform
    /// was before.
    /// </summary>
    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
        transform.setLocalRotation(0, 0, 0);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    #endregion

}
