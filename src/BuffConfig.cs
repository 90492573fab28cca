/*
 * Defines a buff entry and a scene component that holds the configured list, reached through a
 * singleton that is looked up lazily. Lookups return the shared item itself, so BuffList writes
 * endTime directly into these config objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuffItem
{
    [Header("霸体:1 加速:2 放大武器:3 无限能量:4")]
    public BuffType type = BuffType.speedup;
    [Header("加速:增加值，霸体:无，无限能量：无")]
    public float value;
    public float time = 10;
    [HideInInspector]
    public long endTime;
    /// <summary>
    /// Relative weight used by BuffList.GetRandomBuff.
    /// </summary>
    public int weight = 10;
}

public class BuffConfig : MonoBehaviour
{
    private static BuffConfig mSingleton;
    [HideInInspector]
    public static BuffConfig Singleton { 
        // Falls back to FindObjectOfType on first access, so the singleton resolves even before
        // Start runs Init.
        get {
            if (mSingleton == null)
            {
                mSingleton = FindObjectOfType<BuffConfig>();
            }
            return mSingleton; 
        } 
    }
    public List<BuffItem> _items;
    public int BuffStartLevel = 11;
    public int ShowBuffWeight = 30;
    public List<BuffItem> items { get { return _items; } set { _items = value; } }
    // Start is called before the first frame update
    public void Start()
    {
        Init();
        // Turning the component off after it registers does not stop Singleton or GetBuff from
        // working.
        enabled = false;
    }

    public void Init()
    {
        mSingleton = this;
    }

    /// <summary>
    /// Returns the first item of the given type, or null when none match or the list is unset.
    /// Later duplicates are never returned.
    /// </summary>
    public BuffItem GetBuff(BuffType type)
    {
        if (items == null)
        {
            return null;
        }
        foreach (var item in items)
        {
            if (item.type == type)
            {
                return item;
            }
        }
        return null;
    }

}
