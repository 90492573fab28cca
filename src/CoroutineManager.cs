using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour (BundleAsset, InputManager), on a hidden
/// object kept across scene loads. Each gets an id that RemoveCoroutine stops it by.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager instance;

    public static CoroutineManager Singleton
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("CoroutineManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<CoroutineManager>();
            }
            return instance;
        }
    }

    private long lastId;
    private Dictionary<long, Coroutine> coroutines = new Dictionary<long, Coroutine>();

    /// <summary>
    /// Starts the routine at once (up to its first yield); nested IEnumerators run as in Unity.
    /// </summary>
    public long AddCoroutine(IEnumerator routine)
    {
        long id = ++lastId;
        coroutines[id] = null;
        Coroutine coroutine = StartCoroutine(Run(id, routine));
        // A routine that finished without yielding has already removed its id.
        if (coroutines.ContainsKey(id))
        {
            coroutines[id] = coroutine;
        }
        return id;
    }

    public void RemoveCoroutine(long id)
    {
        Coroutine coroutine;
        if (coroutines.TryGetValue(id, out coroutine))
        {
            coroutines.Remove(id);
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }
    }

    public long DelayedCall(float delay, Action callback)
    {
        return AddCoroutine(Delay(delay, callback));
    }

    private IEnumerator Run(long id, IEnumerator routine)
    {
        yield return routine;
        coroutines.Remove(id);
    }

    private IEnumerator Delay(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
