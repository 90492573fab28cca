/*
 * Drives one reel of a slot machine on a FairyGUI virtual looping list, painting random icons as
 * rows scroll past. StartRoll may first back the list up, then LoopMove scrolls it every frame
 * until Stop sets isStop. The next row render after that starts a decelerating tween in StopTest
 * that lands on a row boundary. While isStop is set, onRenderItem reports each rendered row
 * through onResultData with its offset from the row where stopping began. When the tween
 * completes, the column is marked ended and SlotTableComp is told, so it can check whether every
 * column has finished.
 */
using System.Collections.Generic;
using Data.Beans;
using FairyGUI;
using UnityEngine;
using UnityEngine.Events;

/*
 * 老虎机一列的逻辑类
 * 将隐藏的item放在列表最前面 到时候向下滚动达到隐藏效果
 * 先作假，随机图片。在结束时把最后结果放进去
 */
public class SlotColumnComp
{
    public SlotTableComp tablel;
    /// <summary>
    /// Moves through ready, rolling, slow and end; SlotTableComp reads it to tell when every column
    /// has ended.
    /// </summary>
    public SlotColumnState state;
    public List<t_slotIconBean> iconList;
    public List<SlotItemComp> items;
    public GObject root;
    public GList list;
    public ScrollPane scroll;
    /// <summary>
    /// Receives the column index, the result item and that row's offset from StartIndex.
    /// </summary>
    public UnityAction<int, SlotItemComp, int> onResultData;
    public UnityAction<int> onColumnEnd;
    public SlotConfig cfg;
    /// <summary>
    /// Height of the last wrapped child; row positions and tween distances are all measured in it.
    /// </summary>
    public float itemHeight;
    /// <summary>
    /// Set by Stop and checked in onRenderItem, so deceleration starts at the next row render
    /// rather than at the call itself.
    /// </summary>
    bool isStop;
    public int zhouIndex = 0; // 第几列
    int curIndex;
    /// <summary>
    /// Virtual index of the first row rendered after Stop; result offsets are counted from it.
    /// </summary>
    int StartIndex;
    public SlotColumnComp(SlotTableComp table, GList columnList, SlotConfig config, int zhouIndex)
    {
        this.tablel = table;
        this.state = SlotColumnState.ready;
        this.list = columnList;
        this.zhouIndex = zhouIndex;
        this.root = columnList.asCom;
        // SetSlotConfig must run before UpdateList, which reads cfg.package for each item.
        SetSlotConfig(config);
        scroll = columnList.scrollPane;
        UpdateList();
    }


    public void SetIconList(List<t_slotIconBean> iconList)
    {
        this.iconList = iconList;
        // Existing rows are repainted unblurred, so the reel shows a random still face.
        foreach (var item in items)
        {
            SetRandomIcon(item, false);
        }
    }

    public void SetRandomIcon(SlotItemComp item, bool isBlur)
    {
        // With no icon list nothing is drawn; the blurred variant is used only when asked for and
        // when blurIcon is neither empty nor "0".
        if (iconList == null) { return; }
        var icn = iconList[UnityEngine.Random.Range(0, iconList.Count)];
        item.SetIcon(icn.package, isBlur && !string.IsNullOrEmpty(icn.blurIcon) && icn.blurIcon != "0" ? icn.blurIcon : icn.icon);
    }

    int timer;
    private float moveDir = -1;

    public void SetSlotConfig(SlotConfig config)
    {
        this.cfg = config;
        // moveDir is copied here, so a later change to cfg.isMoveToDown takes effect only after
        // this is called again.
        this.moveDir = cfg.moveDir;
    }

    public void Init(GList columnList)
    {


    }

    public void UpdateList()
    {
        items = new List<SlotItemComp>();
        for (int i = 0; i < list.numChildren; i++)
        {
            var obj = i < list.numChildren ? list.GetChildAt(i).asCom : list.AddItemFromPool().asCom;
            itemHeight = obj.actualHeight;
            // SlotItemComp stores i in the component's data, which onRenderItem uses to map a
            // recycled object back to its wrapper.
            var item = new SlotItemComp(obj, i, cfg.package);
            items.Add(item);
        }
        // Turns the list into a looping virtual list of 100 rows recycled over the few existing
        // children; every row is painted by onRenderItem.
        list.SetVirtualAndLoop();
        list.itemRenderer = onRenderItem;
        list.numItems = 100;
        list.ScrollToView(2);
        list.onTouchBegin.Set(delegate ()
        {
            LeanTween.value(list.displayObject.gameObject, 1, 10, 2).setOnUpdate(delegate (float value)
            {
            });
        });
    }

    public void StartRoll()
    {
        HandleStart();
        if (cfg.startBack > 0)
        {
            float form = scroll.posY;
            LeanTween.cancel(list.displayObject.gameObject);
            CancelTween();
            // Backs up against the roll direction first, for example startBack 0.8, itemHeight 100
            // and moveDir -1 move posY from 500 to 580 over 0.3 s before LoopMove begins.
            LeanTween.value(list.displayObject.gameObject, form, scroll.posY - cfg.startBack * itemHeight * this.moveDir, 0.3f).setOnUpdate(
       delegate (float value)
       {
           scroll.posY = value;
       }
       ).setOnComplete(LoopMove).setEase(LeanTweenType.easeOutQuad);
        }
        else
        {
            LoopMove();
        }

    }

    public void Stop()
    {
        isStop = true;
    }

    void LoopMove()
    {
        // Resets the stop flags before the endless tween starts.
        HandleStartData();
        LeanTween.cancel(root.displayObject.gameObject);
        // The loop never ends on its own and the tweened value is ignored; each update pushes
        // Lerp(0, 100, deltaTime * 20) * moveDir into scroll.Test, for example 32 at deltaTime
        // 0.016, capped at 100 from deltaTime 0.05.
        timer = LeanTween.value(root.displayObject.gameObject, 1, 100, 1f).setLoopCount(-1).setOnUpdate(
            delegate (float value)
            {
                scroll.Test(0, Mathf.Lerp(0, 100, Time.deltaTime * 20) * this.moveDir);
            }
            ).uniqueId;
    }




    /// <summary>
    /// item渲染函数
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    void onRenderItem(int index, GObject obj)
    {
        // obj.data holds the child index that SlotItemComp set, so recycled objects find their
        // wrapper.
        var item = items[(int)obj.data];
        if (isStop)
        {
            // Only the first render after Stop does work in StopTest, where StartIndex is recorded
            // and deceleration begins.
            StopTest(item, index);

            // Counts rows back from StartIndex around the 100-row loop: with StartIndex 10, index
            // 7 gives 3 and index 98 gives 100 - 98 + 10 = 12.
            if (index == StartIndex)
            {
                curIndex = 0;
            }
            else if (index < StartIndex)
            {
                curIndex = StartIndex - index;
            }

            else
            {
                curIndex = list.numItems - index + StartIndex;
            }
            HandleEndItemData(item, curIndex);
            return;
        }
        // Before Stop, rows are blurred only while the state is rolling.
        SetRandomIcon(item, this.state == SlotColumnState.rolling);
    }

    /// <summary>
    /// 减速
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    bool isDoingStop;
    float endPosY;
    void StopTest(SlotItemComp item, int index)
    {
        // isDoingStop limits this to once per spin; HandleStartData clears it.
        if (isDoingStop)
        {
            return;
        }
        StartIndex = index;
        isDoingStop = true;
        state = SlotColumnState.slow;
        var form = scroll.posY;

        // The target is three rows past the nearest row boundary in the roll direction, for
        // example posY 1030, itemHeight 100 and lineGap 10 give rowPos 9.36, rounded to 9, and
        // with moveDir -1 endPosY is 6 * 110 = 660.
        var rowPos = form / (itemHeight + list.lineGap);
        endPosY = 0;
        // 根据最近的格子来确定定点位置；
        if (this.moveDir > 0)
        {
            endPosY = (Mathf.RoundToInt(rowPos) + 3) * (itemHeight + list.lineGap);
        }
        else
        {
            endPosY = (Mathf.RoundToInt(rowPos) - 3) * (itemHeight + list.lineGap);
        }

        CancelTween();
        LeanTween.cancel(root.displayObject.gameObject);

        float dis = Mathf.Abs(endPosY - form);
        // Allows 0.6 s per row of distance, so the example above takes 370 / 100 * 0.6 = 2.22 s.
        var time = (dis / itemHeight) * 0.6f;

        Debug.LogError($"{(int)form} - {(int)endPosY}" + $" time:{time} local:" + dis);
        float preValue = 0;
        LeanTween.value(root.displayObject.gameObject, 0, dis, time).setOnUpdate(
            delegate (float value)
            {
                // Only the change since the last update is applied, in moveDir toward endPosY;
                // easeOutBack overshoots past dis before settling.
                var moveValue = value - preValue;
                preValue = value;

                scroll.posY += moveValue * this.moveDir;
            }
            ).setEase(LeanTweenType.easeOutBack).setOnComplete(delegate ()
            {
                // Adds any remainder, so the total movement applied is exactly dis and the list
                // ends on endPosY.
                var moveValue = dis - preValue;
                scroll.posY += moveValue * this.moveDir;
                HandleStopData();

            });

    }

    void CancelTween()
    {
        LeanTween.cancel(root.displayObject.gameObject);

    }

    /// <summary>
    /// 处理开始数据
    /// </summary>
    public void HandleStartData()
    {
        // Clearing isStop and isDoingStop lets the next Stop run StopTest again.
        state = SlotColumnState.rolling;
        isStop = false;
        isDoingStop = false;
        curIndex = 0;
    }
    /// <summary>
    /// 处理停止数据
    /// </summary>
    public void HandleStopData()
    {
        // The state must be end before the table is told, because the table checks every column's
        // state.
        state = SlotColumnState.end;
        onColumnEnd?.Invoke(zhouIndex);
        tablel?.RecieveColumnEnd(this);
    }
    public void HandleEndItemData(SlotItemComp item, int dataIndex)
    {
        // Stays true until HandleStart clears it at the next StartRoll.
        item.isResult = true;
        onResultData?.Invoke(this.zhouIndex, item, dataIndex);
    }

    public void HandleStart()
    {
        foreach (var item in items)
        {
            item.isResult = false;
        }
    }

}


/// <summary>
/// 老虎机一列的配置
/// </summary>
public class SlotConfig
{
    public string package = "Slot"; // 哪个包 
    public float animTime = 3.5f; // 动画时间
    /// <summary>
    /// Measured in item heights; StartRoll backs up startBack * itemHeight and skips the back-up
    /// when the value is zero or below.
    /// </summary>
    public float startBack = 0.8f; // 起步回退  需要大于0小于1
    public float endBack = 0.8f; // 结束回退
    public SlotType type;
    public int showIndex;
    public int speedUpType;
    // 向下滚动
    private bool mIsMoveToDown = true;
    /// <summary>
    /// A value of -1 rolls down and 1 rolls up; isMoveToDown keeps it in step.
    /// </summary>
    public int moveDir = -1;

    public bool isMoveToDown
    {
        get
        {
            return mIsMoveToDown;
        }
        set
        {
            mIsMoveToDown = value;
            moveDir = value ? -1 : 1;
        }
    }

    //设置配置 设置UI包名
    public void SetConfig(string package, float animTime, SlotType type, int speedUpType)
    {
        // Leaves startBack and moveDir unchanged.
        this.package = package;
        this.animTime = animTime;
        this.type = type;
        this.speedUpType = speedUpType;
    }
}
