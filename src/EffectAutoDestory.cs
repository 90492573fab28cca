using UnityEngine;
using System;

/// <summary>
/// Detect when the particle effect is over.
/// Note:Disable and reset the counter at OnEnable.
///      Because couldn't get the event of PS Stop when enable the game object no more.
/// </summary>
public class EffectAutoDestory : MonoBehaviour
{
    public float lifeTime = 2;
    public bool cache = true;
    private float delay = 0;
    private Action cmp;

    /// <summary>
    /// Resets the timer on every enable, so a cached object reused from a pool gets its full
    /// lifetime again.
    /// </summary>
    void OnEnable()
    {
        delay = 0;
    }

    void Update()
    {
        delay += Time.deltaTime;
        if (delay >= lifeTime)
        {
            GameObject obj = this.gameObject;
            // The callback runs after the object has been handed off for destruction or caching.
            ResHelper.DestroyGameObject(ref obj, cache);

            if (cmp != null)
            {
                cmp();
                cmp = null;
            }
        }
    }

    /// <summary>
    /// Replaces any earlier callback. Only one is kept, and it fires once.
    /// </summary>
    public void SetCmp(Action cmp)
    {
        this.cmp = cmp;
    }
}
