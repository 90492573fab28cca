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
        public static void Init()
        {
            Debug.Log("[EngageHelper] Init");
        }
    }
}

/// <summary>Where addressable assets would be fetched from; only held.</summary>
public static class AddressableConfig
{
    public static string CdnRootUrl;
}

/// <summary>Analytics: SKGet logs each event.</summary>
public class SK
{
    public static readonly SK Instance = new SK();

    public void Init(string appId, string engine, string platform, string clientVersion, string channel)
    {
    }

    public void SKGet(string eventName, string value)
    {
        Debug.Log("[SK] " + eventName + (value == null ? "" : " " + value));
    }
}
