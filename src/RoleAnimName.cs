using UnityEngine;

/// <summary>
/// Animation state names passed to the animator; each value must match a state name exactly, since
/// lookups are by string.
/// </summary>
public class RoleAnimName
{
    public const string idle = "idle";//待机
    public const string walk = "walk";//走路
    public const string run = "run";//跑步
    public const string down = "down";//倒地
    public const string crouch = "crouch";//蹲起
    public const string beHit = "beHit";//被攻击
    public const string hitback = "hitback";//击退
    public const string struggle = "struggle";//挣扎
    public const string attack = "attack";//攻击
    public const string skill = "skill";//技能
}
