/*
 * Runs a weapon prize wheel. On show, it fills the board slots with weapons unlocked at the
 * player's level and starts a spin. Each spin fixes a target rewardId, either weighted at random
 * or preset by a message, and steps a highlight around the slots until a random timer sets isStop.
 * It then counts the fast steps left so that a fixed number of slowing steps ends on a slot
 * holding rewardId. OnSpinEnd shows the weapon model and the buttons; the ad button spins again,
 * excluding the last prize.
 */
using Data.Beans;
using Data.Containers;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FruitWindow : BaseWindow
{
    /// <summary>
    /// The highlighted slot and its lights are kept so the next SetSelectItem can switch them back
    /// off.
    /// </summary>
    private UIExport_FruitItemByName selectItem;
    private UIExport_LightItemByName lightItem;
    private UIExport_LightItemByName lightItem1;
    /// <summary>
    /// Weapon id left out of the next draw; OnSpinEnd sets it to the last prize, and a value of 0
    /// or less excludes nothing.
    /// </summary>
    private int invalidRewardId = -1;
    /// <summary>
    /// The spin's target weapon id; a value above 0 is kept as is by CaculateRewardId, so a preset
    /// id decides the result.
    /// </summary>
    public int rewardId = -1;
    private int spinTimer;
    /// <summary>
    /// Number of slowing steps after the fast phase; GetRemainCount leaves exactly this many steps
    /// for slowDownToId.
    /// </summary>
    private int slowDonwCount = 6;
    /// <summary>
    /// Upper bound in seconds of the random fast-spin time; the lower bound is 1.2.
    /// </summary>
    public float spinDuration = 1.8f;
    /// <summary>
    /// Seconds between steps of both loops; slowDownToId also uses it as its time unit.
    /// </summary>
    private float interval = 0.05f;
    private bool isStop;
    private int curIndex;
    public List<t_weaponBean> weaponPool;
    public List<UIExport_FruitItemByName> items;
    public List<UIExport_LightItemByName> lights;
    /// <summary>
    /// Extra lights beyond the first lights, which match the board slots index for index.
    /// </summary>
    public List<UIExport_LightItemByName> light1s;
    private UIExport_FruitWindowByName uis;
    private bool isAdReward;

    public FruitWindow() : base("FruitWindow")
    {

    }
    protected override void OnInit()
    {
        SingletonTemplate<UIManager>.Singleton.LoadPackage(WinResConfig.FruitWindow.package);
        // The Skin package is also loaded because UpdateItemsData takes slot icons from it.
        SingletonTemplate<UIManager>.Singleton.LoadPackage(WinResConfig.SkinWindow.package);
        contentPane = SingletonTemplate<UIManager>.Singleton.CreateUIPage(WinResConfig.FruitWindow.package, WinResConfig.FruitWindow.comName);
        uis = new UIExport_FruitWindowByName(contentPane);

        InitItems();
        uis.Btn.onClick.Set(() =>
        {
            CloseWin();    
        });
        uis.Btn.visible = false;
        uis.adBtn.visible = false;
        curIndex = 0;
        uis.spinBtn.Set(spin, FairyGUI.TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.adBtn.Set(() =>
        {
            Singleton<Stark>.Instance.ShowVideoAd(() =>
            {
                AdUnlockItem();
            });
        }, FairyGUI.TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
    }

    /// <summary>
    /// Light children are split by position. The first as many as there are fruit slots go to
    /// lights, and the rest go to light1s.
    /// </summary>
    public void InitItems()
    {
        items = new List<UIExport_FruitItemByName>();
        for (int i = 0; i < uis.fruitGroup.root.numChildren; i++)
        {
            UIExport_FruitItemByName item = new UIExport_FruitItemByName(uis.fruitGroup.root.GetChildAt(i).asCom);
            items.Add(item);
        }
        lights = new List<UIExport_LightItemByName>();
        light1s = new List<UIExport_LightItemByName>();
        for (int i = 0; i < uis.lightGroup.root.numChildren;i++)
        {
            UIExport_LightItemByName light = new UIExport_LightItemByName(uis.lightGroup.root.GetChildAt(i).asCom);
            if(i< uis.fruitGroup.root.numChildren)
            {
                lights.Add(light);
            }
            else
            {
                light1s.Add(light);
            }
        }
    }

    /// <summary>
    /// When the pool is shorter than the board, weapons repeat in order; 3 weapons on 5 slots give
    /// 0,1,2,0,1.
    /// </summary>
    public void UpdateItemsData()
    {
        int j = 0;
        foreach (var item in items)
        {
            t_weaponBean weapon = weaponPool[j];
            item.root.data = weapon.t_id;
            item.iconLoader.url = SingletonTemplate<UIManager>.Singleton.GetItemUrl("Skin", weapon.icon);
            j = j + 1 >= weaponPool.Count ? 0 : j + 1;
        }
    }

    /// <summary>
    /// Order matters: the highlight is placed and rewardId is fixed before the loop starts. The
    /// loop reads slot data, and GetRemainCount needs rewardId.
    /// </summary>
    public void spin()
    {
        uis.Btn.visible = false;
        uis.adBtn.visible = false;
        uis.Btn.touchable = false;
        uis.adBtn.touchable = false;
        uis.showModelCtr.SetSelectedIndex(0);
        uis.spinBtn.touchable = false;
        isStop = false;
        SetSelectItem(curIndex);
        // 9999 means the count is not computed yet. On the first tick after stop, the count comes
        // from GetRemainCount (never above items.Count), and each later tick subtracts 1.
        int remainCount = 9999;
        CaculateRewardId();
        spinTimer = LeanTween.delayedCall(UnityEngine.Random.Range(1.2f, spinDuration), () =>
        {
            stop();
        }).uniqueId;
        // Returning false ends the loop; at that point slowDownToId takes over the remaining
        // movement.
        uis.fruitGroup.root.displayObject.gameObject.LoopCall(interval, () =>
        {
            MoveNextSelectItem();
            if (isStop)
            {
                remainCount = remainCount > items.Count ? GetRemainCount() : remainCount - 1;
                if (remainCount <= 0)
                {
                    slowDownToId();
                    return false;
                }           
            }
            return true;
        }, true);
    }

    /// <summary>
    /// Each step waits longer than the last. The wait grows by 1/(slowDonwCount+3), which is 1/9 s
    /// at 6, then by 0.2 s before the last step, and is capped at 1 s. Elapsed time is counted in
    /// interval ticks.
    /// </summary>
    private void slowDownToId()
    {
        int loopCount = slowDonwCount;
        float loopTime = interval;
        float curTime = 0;
        float addValue = 1f / (slowDonwCount +3);
        uis.root.displayObject.gameObject.LoopCall(interval, () =>
        {
            curTime += interval;
            if (curTime >= loopTime)
            {
                curTime = 0;
                loopTime = Mathf.Min(1, loopTime + (loopCount > 1 ? addValue : 0.2f));
                loopCount--;
                MoveNextSelectItem();
            }
            if(loopCount <= 0)
            {
                OnSpinEnd();
            }
            // OnSpinEnd runs on the tick that makes the last move, and the loop then ends.
            return loopCount > 0;
        },true);
    }

    /// <summary>
    /// Walks forward from curIndex and ignores the first slowDonwCount positions. The slow phase
    /// will cover those. With 16 slots, 6 slow steps, curIndex 2 and the prize on slot 11, the slot
    /// matches at i=8, so it returns 3. Three fast moves reach 5, and six slow moves reach 11. It
    /// returns 0 when no slot holds rewardId, which ends the fast phase on that tick.
    /// </summary>
    private int GetRemainCount()
    {
        int curPos = curIndex;
        for(int i=0;i< items.Count+slowDonwCount;i++)
        {
            curPos = curPos + 1 >= items.Count ? 0 : curPos + 1;
            UIExport_FruitItemByName item = items[curPos];
            if (i >= slowDonwCount)
            {
                if((int)item.root.data == rewardId)
                {
                    return 1 + i - slowDonwCount;
                }
            }
        }
        return 0;
    }

    public void MoveNextSelectItem()
    {
        int curPos = curIndex + 1 >= items.Count ? 0 : curIndex + 1;
        SetSelectItem(curPos);
    }

    /// <summary>
    /// Switches off the previous slot and lights, lights the new ones, and shows the weapon's
    /// "jianying_" icon in the centre loader. Only slots 0, 4, 8 and 12 light one light1s entry, in
    /// rows 3, 0, 1 and 2. On any other slot, no extra light stays on.
    /// </summary>
    public void SetSelectItem(int index)
    {
        curIndex = index;
        if(selectItem != null)
        {
            selectItem.selectCtr.SetSelectedIndex(0);
        }
        selectItem = items[index];
        selectItem.selectCtr.SetSelectedIndex(1);
        t_weaponBean weaponBean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean((int)selectItem.root.data);
        uis.iconLoader.url = SingletonTemplate<UIManager>.Singleton.GetItemUrl(WinResConfig.FruitWindow.package, "jianying_" + weaponBean.icon);
        if (lightItem != null)
        {
            lightItem.selectCtr.SetSelectedIndex(0);
        }
        lightItem = lights[index];
        lightItem.selectCtr.SetSelectedIndex(1);

        int specialRow = -1;
        if (index == 0)
        {
            specialRow = 3;
        }
        else if (index == 4)
        {
            specialRow = 0;
        }
        else if (index == 8)
        {
            specialRow = 1;
        }
        else if (index == 12)
        {
            specialRow = 2;
        }
        if(lightItem1 != null)
        {
            lightItem1.selectCtr.SetSelectedIndex(0);
        }
        if(specialRow >= 0)
        {
            lightItem1 = light1s[specialRow];
            lightItem1.selectCtr.SetSelectedIndex(1);
        }     
    }

    /// <summary>
    /// The spin loop reads isStop on its next tick. Cancelling the timer keeps a pending stop from
    /// firing later.
    /// </summary>
    private void stop()
    {
        isStop = true;
        LeanTween.cancel(spinTimer);
    }

    /// <summary>
    /// spinBtn stays untouchable here; only AdUnlockItem turns it back on. Recording the prize in
    /// invalidRewardId keeps the next ad spin from drawing the same weapon.
    /// </summary>
    public void OnSpinEnd()
    {
        uis.Btn.touchable = true;
        uis.adBtn.touchable = true;
        UIAnimTool.DelayScaleFadeShow(uis.Btn, 0f, 0.1f, 0.5f, EaseType.BackOut, 0.1f);
        UIAnimTool.DelayScaleFadeShow(uis.adBtn, 0f, 0.1f, 0.5f, EaseType.BackOut, 0.1f);
        invalidRewardId = rewardId;
        t_weaponBean weaponBean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(rewardId);
        uis.showModelCtr.SetSelectedIndex(1);
        GameObject eftObj = UIManager.ShowEft("UIWeapon/" + weaponBean.model, uis.iconGraph);
        if (eftObj != null)
        {
            LoopRotateLocal loopRotate = eftObj.GetComponentInChildren<LoopRotateLocal>();
            if(loopRotate != null)
            {
                loopRotate.speed = -0.2f;
            }
        }
        Debug.LogError("selectitem:" + curIndex + " data:" + selectItem.root.data + " rewardId:" + rewardId);
    }

    /// <summary>
    /// Clearing rewardId forces a fresh draw, which excludes the previous prize.
    /// </summary>
    private void AdUnlockItem()
    {
        uis.spinBtn.touchable = true;
        rewardId = -1;
        isAdReward = true;
        spin();
    }

    /// <summary>
    /// Lets other code preset the target of the next spin or choose which weapon to exclude.
    /// </summary>
    public override void HandleMessage(int msgId, object para)
    {
       if(msgId == (int)MsgID.Msg_Fruit_RewardId)
        {
            rewardId = (int)para;
        }
        if (msgId == (int)MsgID.Msg_Fruit_InvalidRewardId)
        {
            invalidRewardId = (int)para;
        }
    }

    /// <summary>
    /// When the filter leaves nothing, the first pool weapon is used. FindAll returns a new list,
    /// so the Add does not change weaponPool itself.
    /// </summary>
    private void CaculateRewardId()
    {
        if(rewardId > 0)
        {
            return;
        }
        List<t_weaponBean> validWeaponPool = invalidRewardId <= 0 ? weaponPool :
            weaponPool.FindAll((item) =>{
            return item.t_id != invalidRewardId;
        });
        if(validWeaponPool.Count <= 0)
        {
            validWeaponPool.Add(weaponPool[0]);
        }
        int totalWeight = 0;
        for (int i=0;i<validWeaponPool.Count;i++)
        {
            totalWeight += validWeaponPool[i].weight;
        }
        // Draws from 1 to totalWeight inclusive (0 when every weight is 0) and takes the first weapon
        // whose running total reaches the draw. With weights 3 and 5, draws 1–3 pick the first weapon
        // and 4–8 pick the second.
        int weight = UnityEngine.Random.Range(Mathf.Min(1, totalWeight), totalWeight+1);
        // With every weight 0 the draw is 0, and the first weapon matches at once.
        int weightCount = 0;
        for(int i=0;i< validWeaponPool.Count;i++)
        {
            t_weaponBean item = validWeaponPool[i];
            weightCount += item.weight;
            if(weight <= weightCount)
            {
                rewardId = item.t_id;
                return;
            }
        }
    }

    private void HandleValidWeaponPool()
    {
        weaponPool = new List<t_weaponBean>();
        List<t_weaponBean> list = GameDataManager.Instance.t_weaponContainer.getList();
        // Only weapons unlocked at the player's current level enter the pool, no more than the
        // board has slots, so every prize is on a slot; the pool is rebuilt on every show.
        int level = SingletonTemplate<GameData>.Singleton.GetValue((int)DataKeyIndex.UserLevel);
        foreach (var item in list)
        {
            if (item.unlockLevel <= level && weaponPool.Count < items.Count)
            {
                weaponPool.Add(item);
            }
        }
        // The slots must hold the new ids before spin reads them through SetSelectItem.
        UpdateItemsData();
    }

    protected override void OnShown()
    {
        // Resetting to -1 makes each showing draw a fresh prize unless a message presets one.
        rewardId = -1;
        isAdReward = false;
        HandleValidWeaponPool();
        spin();
        foreach(var item in items)
        {
            item.root.GetChild("n1").alpha = 0;
        }
        foreach(var item in lights)
        {
            item.root.GetChild("n1").alpha = 0;
        }
    }

    protected override void OnHide()
    {
        stop();
        // The last target is saved to CurFurnaceRewardId even when the window hides mid-spin.
        SingletonTemplate<GameData>.Singleton.SetValue((int)DataKeyIndex.CurFurnaceRewardId, rewardId);
        Player.Singleton.CheckSwitchSkinOrWeapon(-1);
    }
}
