/*
 * A MonoBehaviour that holds debug switches and tuning values as Inspector fields, reached through
 * a static Singleton set in Awake. Do(value) reports whether a setting counts as on, but only
 * while IsDebug is false. GetBuildPara reads a named text asset from Resources.
 */
using System;
using UnityEngine;

public class DebugTool : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. It is null until an instance awakes, and the last instance to awake wins.
    /// </summary>
    public static DebugTool Singleton;

    public bool UseOldUnlockWeapon = true;

    public bool IsDebug = true;//上线修改为false
    public int startLevel = 1;
    public int Diamond = 900000; //给的钻石数
    public float Money = 1.5f;
    public bool VersionChecker = true;

    public int golfFlyCount = 10; //功能测试.. 飞行高尔夫球数量

    public int weaponId = 2;
    public int skinId = 2;
    public int motionId = 1;

    public int maxEnemyCount = 200;

    public float fallDownSpeed = 5f;//测试速度
    public bool IsCloseGuide = false;//关闭新手引导
    public bool IsUnlockAllWeapon = false;//解锁所有武器
    private float interval = 5;
    [HideInInspector]
    public int testRewardId = -1;    //测试奖励ID
    [HideInInspector]
    public int slotBtnType //用于SlotButton按钮类型
    {
        get
        {
            // The getter always resolves to 1 and writes it back into mSlotBtnType, so a value
            // assigned to that field is overwritten on the next read.
            int result = 1;
            if (result != mSlotBtnType)
            {
                mSlotBtnType = result;
            }
            return mSlotBtnType;
        }
    }
    public int mSlotBtnType = 1;
    public bool IsTestClick = true;
    private int longPressCount = 0;
    private float curTime = 0;
    public string turnMin = "5";
    public string turnMax = "50";
    public string turnAccelerate = "7";
    [HideInInspector]
    public string joyRate = "30";//一个摇杆的缩放倍数

    public void Awake()
    {
        Singleton = this;//单例
    }

    public bool Do(object value)
    {
        // Whenever IsDebug is true this returns false, whatever the value is.
        if (IsDebug) { return false; }
        if (value == null) { return false; }

        // Numbers count as on when greater than zero: 0.5f gives true, while 0 or -3 give false.
        // Other numeric types, such as long, fall through to false.
        if(value.GetType() == typeof(int) || value.GetType() == typeof(float) || value.GetType() == typeof(double))
        {
            return Convert.ToDouble(value) > 0;
        }

        if (typeof(bool) == value.GetType())
        {
            return (bool)value;
        }

        return false;
    }

    public string GetBuildPara(string key)
    {
        // Loads Resources/BuildPara/<key> and returns its text, or null when no such asset exists.
        TextAsset buildPara = Resources.Load<TextAsset>("BuildPara/" + key);
        if (buildPara != null)
        {         
            return buildPara.text;  
        }
        return null;
    }
}
