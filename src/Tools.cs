/*
 * Static helpers for remaining-time and clock formatting, coin fly-effect requests, Android ad
 * calls, day-change checks and tip messages. Coin requests convert world positions to GRoot
 * coordinates and send them as messages to the over window. ShowReward stores one-shot success and
 * failure callbacks; RewardSuccess or RewardFailed each take their callback, clear the slot, then
 * invoke it. UnableAd and a LeanTween timer handle the interstitial cooldown.
 */
using FairyGUI;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Data.Containers;
using Data.Beans;

public class Tools
{
    static float InterstitialCD = 90;
    static float CurInterstitialCD = 0;

    public static int GetRemainTime(long endTime)
    {
        // endTime is a Windows file time, counted in 100 ns ticks since 1601 UTC. It is converted
        // to local time and compared with now, so the result goes negative once the end has
        // passed.
        TimeSpan span = DateTime.FromFileTimeUtc(endTime).ToLocalTime() - DateTime.Now;
        return Convert.ToInt32(span.TotalSeconds);
    }

    public static int GetRemainTime(DateTime endTime)
    {
        return Convert.ToInt32(endTime.Subtract(DateTime.Now).TotalSeconds);
    }

    public static string GetFormatTime(DateTime endTime)
    {
        return GetFormatTime(GetRemainTime(endTime));
    }

    public static string GetFormatTime(int time)
    {
        // Example: 3725 gives 1 h, 2 min and 5 s, printed as "01:02:05". Hours above 99 print more
        // digits.
        int hour = time / 3600;
        int min = time % 3600 / 60;
        int sec = time % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
    }

    public static string GetFormatMinuteTime(int time)
    {
        // Example: 125 gives "02:05". Minutes are not capped at 59.
        int min = time / 60;
        int sec = time % 60;
        return string.Format("{0:D2}:{1:D2}", min, sec);
    }

    #region 统一管理飞金币的接口

    //飞多个金币（UIPos)
    public static void SendFlyMultGoldUIPos(Vector2 pos)
    {
        // The over window receives the position with this notify type and plays the effect from
        // it.
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.OverWindow.comName,
             (int)UIManager.ENotifyType.FlyMultGoldToBagPoint, pos);
    }

    //飞多个金币（直接传PropInfo） 数据会传递给飞多个金币入口
    public static void SendFlyMultGoldUIPos(PropInfo info)
    {
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.OverWindow.comName,
            (int)UIManager.ENotifyType.FlyMultGoldToBag_PropInfo, info);
    }

    //飞金币（UIPos)
    public static void SendFlyGoldUIPos(Vector2 pos)
    {
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.OverWindow.comName,
            (int)UIManager.ENotifyType.FlyGoldToBagPoint, pos);
    }


    // 飞金币（直接传PropInfo） 数据会传递给飞金币入口
    public static void SendFlyGoldUIPos(PropInfo info)
    {
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.OverWindow.comName,
            (int)UIManager.ENotifyType.FlyGoldToBag_PropInfo, info);
    }

    // 飞多个金币（WorldPos）
    public static void SendFlyMultGoldWorldPos(Vector3 worldPos, DataComponent.Data data = null)
    {
        // Without data, only the converted position is sent. With data, both are wrapped in a
        // PropInfo and sent with the PropInfo message type.
        if (data == null)
        {
            SendFlyMultGoldUIPos(WorldToUIPoint(worldPos));
        }
        else
        {
            SendFlyMultGoldUIPos(new PropInfo() { uiPos = WorldToUIPoint(worldPos), data = data });
        }
    }

    //飞金币（WorldPos）
    public static void SendFlyGoldWorldPos(Vector3 worldPos, DataComponent.Data data = null)
    {
        if (data == null)
        {
            SendFlyGoldUIPos(WorldToUIPoint(worldPos));
        }
        else
        {
            SendFlyGoldUIPos(new PropInfo() { uiPos = WorldToUIPoint(worldPos), data = data });
        }
    }

    //世界坐标转UI坐标
    public static Vector2 WorldToUIPoint(Vector3 worldPos)
    {
        // Screen coordinates have their origin at the bottom left, so y is flipped to a top-left
        // origin before converting to GRoot local coordinates. Camera.main must exist.
        var pos = Camera.main.WorldToScreenPoint(worldPos);
        pos.y = Screen.height - pos.y;
        pos = GRoot.inst.GlobalToLocal(pos);
        return pos;
    }
    #endregion


    private static Action rewardSuccessAction = null;

    private static Action rewardFailedAction = null;

    public static void RewardSuccess()
    {
        // The slot is cleared before the callback is invoked, so each stored callback fires once.
        // A callback that starts a new ad can also store fresh callbacks without having them
        // wiped.
        var action = rewardSuccessAction;
        rewardSuccessAction = null;
        action?.Invoke();
    }

    public static void RewardFailed()
    {
        var action = rewardFailedAction;
        rewardFailedAction = null;
        action?.Invoke();
    }
    #region 插屏广告

    public static void InterstitialSuccess()
    {
    }

    public static void InterstitialFailed()
    {
    }
    public static int timer = -1;
    public static bool ShowInterstitial(int id, Action onSuccess = null, Action onFail = null, Action onClose = null)
    {

        // Calls ShowInterstitialAd on the current Android activity through JNI, then always
        // returns true.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call("ShowInterstitialAd");
            }
        }

        return true;

    }

    public static void ShowBTFullScreen()
    {
        return;
    }

    /// <summary>
    /// Sets the cooldown to time, cancels any pending reset, and schedules a new one that zeroes
    /// the cooldown after time seconds. timer holds the LeanTween id, or -1 when nothing is
    /// scheduled.
    /// </summary>
    public static void UnableAd(float time)
    {
        CurInterstitialCD = time;

        LeanTween.cancel(timer);
        timer = LeanTween.delayedCall(time, () =>
        {
            CurInterstitialCD = 0;
            timer = -1;
        }
        ).uniqueId;
    }
    #endregion
    #region 激励视频广告
    //显示激励视频广告
    public static void ShowReward(int id, Action onSuccess = null, Action onFail = null, Action onClose = null)
    {
        // Overwrites any earlier callbacks, so only the most recent request's callbacks can fire.
        rewardFailedAction = null;
        rewardSuccessAction = null;
        rewardFailedAction = onFail;
        rewardSuccessAction = onSuccess;
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The stored callbacks run only when RewardSuccess or RewardFailed is later
                // called.
                obj_Activity.Call("ShowVideoAd");
            }
        }

    }

    public static bool IsAdEnable(int id)
    {
        return true;
    }

    public static string GetAdName(int id)
    {
        // Looks up the ad config by id. If the lookup yields null, the overload below returns an
        // empty string.
        return GetAdName(Data.Containers.GameDataManager.Instance.t_adContainer.GetBean(id));
    }

    public static string GetAdName(t_adBean adConfig)
    {
        if (adConfig == null)
        {
            return string.Empty;
        }
        return adConfig.androidId;
    }

    #endregion
    // 判断是不是跨天了
    public static bool IsCrossDay(DateTime from, DateTime to)
    {
        // Compares calendar dates, not elapsed time. For example, 23:59 and 00:01 on the next day
        // give true, while 00:01 and 23:59 on the same day give false.
        return from.Day != to.Day || from.Month != to.Month || from.Year != to.Year;
    }

    /// <summary>
    /// 是不是跨天了 从给入的时间到现在
    /// </summary>
    /// <param name="from"></param>
    /// <returns></returns>
    public static bool IsCrossDay(DateTime from)
    {
        return IsCrossDay(from, System.DateTime.Now);
    }

    /// <summary>
    /// 是不是跨天了 从给入的时间到现在往后day天
    /// </summary>
    /// <param name="from"></param>
    /// <returns></returns>
    public static bool IsCrossDay(DateTime from, int day)
    {
        // Compares from with the date that is day days after now; for example, day = 1 checks
        // against tomorrow.
        return IsCrossDay(from, System.DateTime.Now.AddDays(day));
    }

    public static void ShowTip(string txt)
    {
        // Sends message type 1 with the text to the common window.
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.CommonWindow.comName, 1, txt);
    }
}
