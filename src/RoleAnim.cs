/*
 * Collects animation state names as static strings, each equal to its own field name, so
 * animations are keyed by RoleAnim.run and the like. The fields are not readonly, so any code can
 * change a key. MonsterAnim is empty.
 */
#define Stark

using System;
using Controler;
using Data;
using DG.Tweening;
using Helper;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Vibration = Vibration;

/// <summary>
/// Animation state names, used as string keys.
/// </summary>
public class RoleAnim
{
    public static string idle = "idle";
    public static string walk = "walk";
    public static string run = "run";
    public static string fly = "fly";
    public static string attack = "attack";
    public static string hitback = "hitback";
    public static string hurt = "hurt";
    public static string die = "die";
    public static string switchWeapon = "switchWeapon";
}

public class MonsterAnim
{
    
}
