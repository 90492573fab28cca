// Stand-in for the Stark mini-game SDK as src uses it: StarkMini.ResLoader, StarkSDKSpace.EngageHelper, AddressableConfig and the analytics class SK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StarkMini
{
    /// <summary>Nothing is remote here, so downloads and preloads finish at once.</summary>
    public static class ResLoader
    {
        public static void PreDownload(string label, bool showLoading, Action onComplete)
        {
            if (onComplete != null) onComplete();
        }

        public static void PreLoadAssetsAsync<T>(string label, bool showLoading, Action<IList<T>> onComplete) where T : UnityEngine.Object
        {
            if (onComplete != null) onComplete(new List<T>());
        }
    }
}

namespace StarkSDKSpace
{
    public static class EngageHelper
    {
        public static bool IsInited;

        public static void Init()
        {
            IsInited = true;
            Debug.Log("[EngageHelper] Init");
        }
    }
}

/// <summary>Where addressable assets would be fetched from; only held.</summary>
public static class AddressableConfig
{
    public static string CdnRootUrl;
}

/// <summary>Analytics: Init keeps the app settings, SKGet records each event and logs it.</summary>
public class SK
{
    public static readonly SK Instance = new SK();

    public string AppId, Engine, Platform, ClientVersion, Channel;
    public readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

    public void Init(string appId, string engine, string platform, string clientVersion, string channel)
    {
        AppId = appId;
        Engine = engine;
        Platform = platform;
        ClientVersion = clientVersion;
        Channel = channel;
    }

    public void SKGet(string eventName, string value)
    {
        Events.Add(new KeyValuePair<string, string>(eventName, value));
        Debug.Log("[SK] " + eventName + (value == null ? "" : " " + value));
    }
}
