/*
 * Tracks active in-level buffs as a list of BuffConfig items. It supports adding, removing,
 * sweeping out expired buffs and a weighted random pick among buffs not yet active. Because
 * entries are the shared config objects, their endTime fields hold the timing. Explicit adds and
 * removes are announced through the EventDispatcher singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuffList
{
    public List<BuffItem> items = new List<BuffItem>();

    /// <summary>
    /// The list stores the shared config item itself, so endTime is written on that item and its
    /// type can appear at most once. EventID.OnAddBuff announces the buff.
    /// </summary>
    public void AddBuff(BuffType type)
    {
        if (ContainBuff(type))
        {
            return;
        }
        // The type must be configured in BuffConfig, because the next line reads the result
        // without checking it.
        var buff = BuffConfig.Singleton.GetBuff(type);
        // Example: with time 10, endTime becomes the current moment plus ten seconds, in
        // 100-nanosecond UTC file-time ticks.
        long endTime = System.DateTime.Now.AddSeconds(buff.time).ToFileTimeUtc();
        buff.endTime = endTime;

        items.Add(buff);

        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.OnAddBuff, buff.type);
    }

    /// <summary>
    /// Re-sends OnAddBuff for each active buff without changing its end time.
    /// </summary>
    public void DispathAllBuff()
    {
        foreach (BuffItem item in items)
        {
            SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.OnAddBuff, item.type);
        }
    }

    public void RemoveBuff(BuffType type)
    {
        foreach (var item in items)
        {
            if (item.type == type)
            {
                // Marks the shared item as ended, then removes it. The break right after Remove
                // keeps the loop from advancing over the changed list.
                item.endTime = -1;
                items.Remove(item);
                // Only this explicit removal sends OnRemoveBuff. The expiry sweep below removes
                // entries without any event.
                SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.OnRemoveBuff, item.type);
                break;
            }
        }
    }

    public void CheckBuffIsEnd()
    {
        // FindAll builds a separate list first, so removing from items inside the loop does not
        // disturb the search. An item counts as expired once its remaining time is zero or less.
        List<BuffItem> buffItems = items.FindAll(item => Tools.GetRemainTime(item.endTime) <= 0);
        if (buffItems != null)
        {
            if (buffItems.Count > 0)
            {
                foreach(BuffItem item in buffItems)
                {
                    item.endTime = -1;
                    items.Remove(item);
                }
            }
        }
    }

    public bool ContainBuff(BuffType type)
    {
        foreach (var item in items)
        {
            if (item.type == type)
            {
                return true;
            }
        }
        return false;
    }

    public BuffItem GetBuffItem(BuffType type)
    {
        foreach (var item in items)
        {
            if (item.type == type)
            {
                return item;
            }
        }
        return null;
    }

    public BuffItem GetRandomBuff()
    {
        int totalWeight = 0;
        // Only buffs not already active are candidates, so an active buff is never offered again.
        List<BuffItem> buffList = BuffConfig.Singleton.items.FindAll(item => !ContainBuff(item.type)); //得到剩余可选择的Buff
        
        foreach (var item in buffList)
        {
            totalWeight += item.weight;
        }
        int weightSum = 0;
        // The int roll runs from 0 to totalWeight inclusive, and the first item whose running sum
        // reaches the roll wins. Example: weights 10 and 20 give a total of 30. A roll of 15
        // passes the first item (sum 10) and stops at the second (sum 30).
        int roll = UnityEngine.Random.Range(0, totalWeight + 1);
        foreach(var item in buffList)
        {
            weightSum += item.weight;
            if (weightSum >= roll)
            {
                return item;
            }
        }
        // Reached when every configured buff is already active, leaving no candidates.
        return null;
    }

}
