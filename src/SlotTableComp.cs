/*
 * Coordinates every reel column of a slot machine, creating one SlotColumnComp for each child of
 * the row list from that child's "columnList" list and the shared config. Starting and stopping
 * are staggered per column with delayed calls, and callbacks set here are copied onto the columns.
 * Each column reports its end to RecieveColumnEnd. Once every column's state is end, HandleSlotEnd
 * moves the table to end and fires onAllEnd.
 */
using System;
using System.Collections.Generic;
using Data.Beans;
using FairyGUI;
using UnityEngine;
using UnityEngine.Events;

/*
 * 老虎机总逻辑类，由于结束引起变化
 */
public class SlotTableComp
{
    public SlotTableState state;
    public UnityAction onAllEnd;
    public UnityAction<int> onColumnStop;
    public SlotConfig cfg;

    public List<SlotColumnComp> items;
    GList listRow;
    public SlotTableComp(GList list, SlotConfig config)
    {
        this.listRow = list;
        this.state = SlotTableState.ready;
        this.cfg = config;
        InitList();
    }

    public void SetIconList(List<t_slotIconBean> iconList)
    {
        foreach (var column in items)
        {
            column.SetIconList(iconList);
        }
    }

    public void InitList()
    {
        items = new List<SlotColumnComp>();
        for (int i = 0; i < listRow.numChildren; i++)
        {
            // The child index i becomes zhouIndex, which SetOnColumnEnd matches and the callbacks
            // receive.
            var column = new SlotColumnComp(this, listRow.GetChildAt(i).asCom.GetChild("columnList").asList, cfg, i);
            items.Add(column);
        }
    }

    /// <summary>
    /// 开始滚动
    /// </summary>
    public void StartRoll(float interval = 0.1f)
    {
        state = SlotTableState.rolling;
        for (int i = 0; i < items.Count; i++)
        {
            StartRollAt(i, interval);

        }
    }

    public void StartRollAt(int index, float interval = 0.1f)
    {
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        // Column n waits interval * n seconds, so with 0.1 the column at index 2 starts after 0.2
        // s; an interval of zero or less starts it at once, and out-of-range indices are ignored.
        if (interval > 0)
        {
            LeanTween.delayedCall(interval * index, items[index].StartRoll);
        }
        else
        {
            items[index].StartRoll();
        }
    }

    /// <summary>
    /// 停止滚动
    /// </summary>
    public void Stop(float interval = 0.1f)
    {
        state = SlotTableState.slow;
        for (int i = 0; i < items.Count; i++)
        {
            StopAt(i, interval);

        }
    }

    public void StopAt(int index, float interval = 0.1f)
    {
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        // Staggered like StartRollAt; the column only sets a flag here and decelerates at its next
        // row render.
        if (interval > 0)
        {
            LeanTween.delayedCall(interval * index, items[index].Stop);
        }
        else
        {
            items[index].Stop();
        }
    }

    /// <summary>
    /// 设置结果回调
    /// </summary>
    /// <param name="action"></param>
    public void SetResultAction(UnityAction<int, SlotItemComp, int> action)
    {
        foreach (var item in items)
        {
            // Replaces the result callback on every column.
            item.onResultData = action;
        }
    }

    public void SetOnAllEnd(UnityAction onAllEnd)
    {
        this.onAllEnd = onAllEnd;
    }
    public void SetOnColumnEnd(int index, UnityAction<int> onColumnEnd)
    {
        foreach (var item in items)
        {
            // Only a column with a matching index gets the callback; an index with no column
            // changes nothing.
            if (item.zhouIndex == index)
            {
                item.onColumnEnd = onColumnEnd;
            }
        }
    }

    public void RecieveColumnEnd(SlotColumnComp item)
    {
        bool isEnd = true;
        foreach (var column in items)
        {
            // Any column not yet ended means the spin is still running.
            if (column.state != SlotColumnState.end)
            {
                isEnd = false;
                break;
            }
        }
        if (isEnd)
            HandleSlotEnd();
    }

    /// <summary>
    /// 处理滚动结束情况
    /// </summary>
    public void HandleSlotEnd()
    {
        // This guard makes onAllEnd fire once per spin; StartRoll sets the state back to rolling.
        if (state == SlotTableState.end)
        {
            return;
        }

        state = SlotTableState.end;
        onAllEnd?.Invoke();
    }
}
