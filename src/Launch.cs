/*
 * Boots the game as a persistent MonoBehaviour. Awake initializes the SDKs and publishes the
 * static instance. Start begins remote preloading, loads the data table, initializes configs and
 * managers, opens three windows and schedules repeated unused-asset unloading. Update forwards
 * each frame to InputManager.HandleInput. Unity's pause, quit and focus callbacks are relayed to
 * delegates that other code registers here.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Data;
using Data.Containers;
using StarkSDKSpace;
using Data.Inner;
using StarkMini;
using libx;

public class Launch : MonoBehaviour
{
    public Launch()
    {
    }

    private void Awake()
    {   
        Stark.Instance.Init();
        SK.Instance.Init("YOUR_APP_ID", "engine", "platform", "cversion", "channel");
        // Set in Awake so Singleton is available to other scripts by their Start; it is null
        // before this Awake runs.
        instance = this;
    }

    private static Launch instance;
    public static Launch Singleton
    {
        get { return instance; }
    }

    private void Start()
    {
        // The assets are loaded asynchronously only inside the pre-download completion callback,
        // after downloading has finished.
        StarkMini.ResLoader.PreDownload("remote_preload", false, () =>
        {
        StarkMini.ResLoader.PreLoadAssetsAsync<UnityEngine.Object>("remote_preload", false, null);
        });
        LeanTween.init(2000);
        ResHelper.Init();

        GameDataManager.Instance.loadAll(Resources.Load<TextAsset>("Data/data").bytes);

        EngageHelper.Init();
        Application.targetFrameRate = 60;

        LevelConfig.Singleton.InitConfig();
        // Keeps this object, and the per-frame input polling done in Update, alive across scene
        // loads.
        GameObject.DontDestroyOnLoad(gameObject);
        GameData.Singleton.Init();
        // Init must run here; until then HandleInput returns at once, and Unity runs Start before
        // the first Update.
        InputManager.Singleton.Init();
        UIManager.Singleton.Init();
        UIManager.Singleton.OpenWindow(typeof(MainWindow), UILayer.MainUI);
        UIManager.Singleton.OpenWindow(typeof(OverWindow), UILayer.Loading);
        UIManager.Singleton.OpenWindow(WinResConfig.CommonWindow.comName, UILayer.God);

        LeanTweenExt.RepeatCall(gameObject, 100, () =>
        {
            Resources.UnloadUnusedAssets();
            return true;
        });

        PushGameCtr.Singleton.Init();
    }

    private Action<float, Vector2, Vector2> updateCall;
    private void Update()
    {
        InputManager.Singleton.HandleInput(Time.deltaTime);
    }

    /// <summary>
    /// These start as lambdas, so the Unity callbacks below can invoke them without null checks,
    /// even after every added handler is removed.
    /// </summary>
    private Action<bool> applicationPauseAction = (b) => { };//APP后台
    private Action applicationExit = () => { Debug.Log("app exit!"); };//APP退出
    private Action<bool> applicationFocus = (b) => { Debug.Log("app focus:" + b); };//APP后台 被置于前台

    public void RegisterApplicationPauseAct(Action<bool> act)
    {
        applicationPauseAction += act;
    }

    public void UnRegisterApplicationPauseAct(Action<bool> act)
    {
        applicationPauseAction -= act;
    }

    public void RegisterApplicationQuitAct(Action act)
    {
        applicationExit += act;
    }

    public void UnRegisterApplicationQuitAct(Action act)
    {
        applicationExit -= act;
    }

    public void RegisterApplicationFocusAct(Action<bool> act)
    {
        applicationFocus += act;
    }

    public void UnRegisterApplicationFocusAct(Action<bool> act)
    {
        applicationFocus -= act;
    }


    private void OnApplicationPause(bool pause)
    {
        applicationPauseAction(pause);
    }

    private void OnApplicationQuit()
    {
        applicationExit();
    }

    private void OnApplicationFocus(bool focus)
    {
        applicationFocus(focus);
    }

    /// <summary>
    /// Always returns "android", whatever the runtime platform.
    /// </summary>
    public string GetPlatform()
    {
        return "android";
    }

    /// <summary>
    /// Results other than "success" and "failed" are ignored.
    /// </summary>
    public void VideoCallBack(string result)
    {
        if (result == "success")
        {
            Tools.RewardSuccess();
        }
        else if (result == "failed")
        {
            Tools.RewardFailed();
        }
    }
}
