/*
 * Declares enums for battle flow, hit reactions, buffs, enemy kinds and bullet motion; UnityEngine
 * is imported for the Tooltip attribute on their members.
 */
using UnityEngine;

/// <summary>
/// Members have implicit values, so Ready is 0 and End is 3, and inserting a member shifts every
/// later value.
/// </summary>
public enum BattleState
{
    Ready,
    Running,
    Pause,
    End
}

/// <summary>
/// Values are explicit and skip 5 to 7, so a stored integer keeps its meaning if members are
/// reordered.
/// </summary>
public enum AttackType
{
    [Tooltip("吸附")] xifu = 1,
    [Tooltip("正常弹开")] pushStraight = 2,
    [Tooltip("击倒")] hitDown = 3,
    [Tooltip("直接死亡")] dead = 4,
    [Tooltip("根据子弹方向弹开")] pushByDirection = 8,
    [Tooltip("禁用寻路，常挂在推怪机关上，这是逻辑原因必须挂载这个，否则怪推不出去")] disableAgent = 9
}

public enum BuffType
{
    bati=1,
    speedup = 2,
    zoomIn = 3, //放大武器
    infEnergy = 4
}


public enum EnemyType
{
    [Tooltip("普通怪")] normal = 1,
    [Tooltip("智能绕后怪")] ai = 3
}

public enum BulletAnimType
{
    [Tooltip("跟随武器移动")] moveWithWeapon = 1,
    [Tooltip("直线向前移动")] moveStraight = 2,
    [Tooltip("天上落下")] fall = 3,
    [Tooltip("玩家旋转移动")] rotateAroundRole = 4,
    [Tooltip("直线飞着旋转移动")] moveStraightWithRotate = 5,
    [Tooltip("曲线飞着旋转移动")]
    moveCurveWithRotate = 6,
    [Tooltip("飞出去三把飞镖并旋转跟随主角")]
    moveThreeWeaponRotateFollow = 7,
    [Tooltip("双刀刀光飞出去效果")]
    moveStraightDismiss = 8,
    [Tooltip("双刀刀光飞出去效果")]
    moveStraightInWorld = 9
}
