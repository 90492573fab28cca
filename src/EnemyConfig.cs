/*
 * Holds per-enemy values set in the Inspector. Start disables the component, so it serves only as
 * stored data.
 */
using UnityEngine;

public class EnemyConfig : MonoBehaviour
{
    [Tooltip("怪物死亡特效")]
    public string dieEftName = "effect_die_01";
    [Tooltip("怪物不跟随玩家的最大距离")]
    public int lostTargetDistance = 12;
    [Tooltip("是否智能绕后AI怪")]
    public bool isAIMoveBack = false;
    [Tooltip("<=0 非减速怪，>0 减速怪，值为减速的速度大小")]
    public float slowDownSpeed = 0;
    [Tooltip("<=0 非高速怪，>0 高速怪，值为高速怪的移动速度")]
    public float highSpeeMonster = 0;
    public void Start()
    {
        this.enabled = false;
    }
}
