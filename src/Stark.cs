/*
 * Singleton front for ads and platform features. Init shows an interstitial and sets
 * AddressableConfig.CdnRootUrl, and ShowVideoAd hands a rewarded video to Tools.ShowReward. The
 * follow, recording, share and shortcut members do nothing or return false.
 */
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 头条道具接入工具类
/// </summary>
public class Stark : Singleton<Stark>
{
    public string interAdId = "YOUR_INTER_AD_ID";
    public string videoAdId = "YOUR_VIDEO_AD_ID";

    public delegate void CompletedCallback();

    public void Init()
    {
        ShowInterAd();

        AddressableConfig.CdnRootUrl = $"https://sf1-ttcdn-tos.pstatp.com/obj/lf-game-lf/YOUR_APP_ID";
    }

    //显示插屏
    public void ShowInterAd(bool useTime = true)
    {
        // Calls Tools.ShowInterstitial with 0, whatever useTime is.
        Tools.ShowInterstitial(0);
    }

    //显示视频
    public void ShowVideoAd(CompletedCallback callback, System.Action completeCallBack = null, System.Action close = null, System.Action Error = null)
    {
        SK.Instance.SKGet("Video", null);
        // Binds callback.Invoke as the completion handler and passes Error on, so a null callback
        // throws here.
        Tools.ShowReward(0, callback.Invoke, Error);
    }

    //是否可以关注抖音号
    public bool canFollowDouyin()
    {
        return false;
    }

    //关注抖音号
    public void FollowDouYinAccount(System.Action finishAction, System.Action<int, string> errorAction)
    {
    }

    /// <summary>
    /// Runs callback after a 0.1 s Task.Delay; because it is async void, an exception from callback
    /// reaches no caller.
    /// </summary>
    async void DelayCallback(System.Action callback)
    {
        await System.Threading.Tasks.Task.Delay(System.TimeSpan.FromSeconds(0.1f));
        callback();
    }

    public void StartRecord()
    {
    }

    /// <summary>
    /// 是否录制完毕
    /// </summary>
    public bool isRecordEnd()
    {
        return false;
    }

    /// <summary>
    /// 是否正在录制
    /// </summary>
    public bool isRecording()
    {
        return false;
    }

    public void EndRecord()
    {
    }

    void DoShare(System.Action callback = null)
    {
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void Share(System.Action callback = null)
    {
        // Only logs a warning; no share takes place.
        Debug.LogWarning($"开始确认登录");
    }

    /// <summary>
    /// 创建小程序桌面快捷方式
    /// </summary>
    public void CreateShortCut(System.Action<bool> callBack)
    {
    }
}
