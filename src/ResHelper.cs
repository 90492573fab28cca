using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Makes models and effects from the prefabs (layouts) under Resources, by path, and takes them
/// away again. A path with no prefab gives a blank object of that name, as art does. Every instance
/// carries an InstanceAssetRefHolder with its path, marked isDestroy when it is taken away.
/// </summary>
public static class ResHelper
{
    /// <summary>
    /// Nothing to prepare: prefabs load on first use.
    /// </summary>
    public static void Init()
    {
    }

    /// <summary>
    /// pos is local to parent when isLocal (the default), else a world position.
    /// </summary>
    public static GameObject CreateModel(string name, Vector3 pos, Transform parent = null, bool isLocal = true)
    {
        return Create(name, pos, parent, isLocal);
    }

    /// <summary>
    /// Makes the model under parent at once and hands it to onCreated; true when one was made.
    /// </summary>
    public static bool CreateModelSync(string name, Transform parent, Action<GameObject> onCreated)
    {
        GameObject go = Create(name, Vector3.zero, parent, true);
        onCreated(go);
        return go != null;
    }

    public static GameObject CreateEft(string name, Vector3 pos, Transform parent, bool isLocal = true)
    {
        return Create(name, pos, parent, isLocal);
    }

    /// <summary>
    /// Makes the effect and takes it away after liveTime seconds (kept when liveTime is 0 or less).
    /// </summary>
    public static GameObject PlayEft(string name, Vector3 pos, Transform parent, bool isLocal, float liveTime, bool isCache = false)
    {
        GameObject go = Create(name, pos, parent, isLocal);
        if (liveTime > 0)
        {
            LeanTween.delayedCall(liveTime, () =>
            {
                DestroyGameObjectNoRef(go, isCache);
            });
        }
        return go;
    }

    public static GameObject InstantiateResourcesModel(string path)
    {
        return Create(path, Vector3.zero, null, true);
    }

    /// <summary>
    /// Takes the object away and clears the reference. isCache asked the device build to keep the
    /// object for reuse; here every object is destroyed and a later create makes a fresh one.
    /// </summary>
    public static void DestroyGameObject(ref GameObject go, bool isCache = false)
    {
        DestroyGameObjectNoRef(go, isCache);
        go = null;
    }

    public static void DestroyGameObjectNoRef(GameObject go, bool isCache = false)
    {
        if (go == null)
        {
            return;
        }
        InstanceAssetRefHolder holder = go.GetComponent<InstanceAssetRefHolder>();
        if (holder != null)
        {
            holder.isDestroy = true;
        }
        Object.Destroy(go);
    }

    public static void StopBGM()
    {
        AudioHelper.Singleton.StopBGM();
    }

    private static GameObject Create(string name, Vector3 pos, Transform parent, bool isLocal)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject(Path.GetFileName(name));
        go.GetOrAddComponent<InstanceAssetRefHolder>().assetName = name;
        go.transform.SetParent(parent, false);
        if (isLocal)
        {
            go.transform.localPosition = pos;
        }
        else
        {
            go.transform.position = pos;
        }
        return go;
    }
}
