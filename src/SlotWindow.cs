/*
 * Runs a slot machine screen. OnInit loads the slot group's icons into a SlotTableComp, registers
 * the callback that chooses each reel cell's icon, and wires the buttons. Each spin, paid with
 * green coins or unlocked by a video ad, draws a reward tier, fills the result grid and starts the
 * reels, which stop after one second. When all reels end, a win flies coin items to the coin
 * button and credits the reward once, while a loss just restores the buttons. An ad starts a run
 * of automatic spins counted in curPerFreeSpinPerCount, and a per-second loop counts down to the
 * next midnight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Beans;
using Data.Containers;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class SlotWindow : BaseWindow
{
    /// <summary>
    /// Overwritten in OnInit from the PER_COST config. CoinSpin deducts it, and the spin button is
    /// enabled only when the green coin balance covers it.
    /// </summary>
    public int perCost = 3;
    private SlotTableComp table;

    private UIExport_SlotWindowByName uis;

    /// <summary>
    /// Icon indices per reel, read by the result callback as result[reel][row]. Each value indexes
    /// that reel's iconList, and a value outside it leaves the cell unchanged. Every row except row
    /// 1 is drawn from here.
    /// </summary>
    public List<List<int>> result = new List<List<int>>();

    /// <summary>
    /// Set once the current win has been credited, so HandleSlotDataAfterAnim pays only once per
    /// spin, whether it is reached by the last coin landing or by OnHide. Spin clears it.
    /// </summary>
    private bool isAddReward;

    /// <summary>
    /// Icon index shown on reel 0's row 1 when there is no win. The other reels are kept off this
    /// index so that row does not match reel 0. Spin redraws it from 0 to 3.
    /// </summary>
    public int noRewardFirstIndex = 1;
    /// <summary>
    /// Reward tier of the current spin, where 0 means no win. A value above 0 puts icon rewardIndex
    /// - 1 on row 1 of every reel and selects the reward bean that is paid out.
    /// </summary>
    public int rewardIndex;
    /// <summary>
    /// Slot group 1; its weight list drives the tier draw in CalulateReward.
    /// </summary>
    private t_slotGroupBean rewardConfig;
    private List<int> rewardProbabiltyList = new List<int>() {300, 70, 20, 10};
    /// <summary>
    /// Number of coins flown per win; the reward is credited once this many have landed, or when the
    /// window hides first.
    /// </summary>
    private int flyItemCount = 20;
    /// <summary>
    /// Coins that have finished flying since FlyMultGold last reset it; Fly compares it with
    /// flyItemCount.
    /// </summary>
    private int curFlyCount;

    public SlotWindow() : base("SlotWindow")
    {
    }

    protected override void OnInit()
    {
        SingletonTemplate<UIManager>.Singleton.LoadPackage(WinResConfig.SlotWindow.package);
        contentPane = SingletonTemplate<UIManager>.Singleton.CreateUIPage(WinResConfig.SlotWindow.package,
            WinResConfig.SlotWindow.comName,
            true);
        uis = new UIExport_SlotWindowByName(contentPane);
        rewardConfig = GameDataManager.Instance.t_slotGroupContainer.GetBean(1);
        perCost = (int) GameData.GetConfig(ConfigIndex.PER_COST);
        // -1 means no ad run is active. In that state CalulateReward does not cap the goal by the
        // pool, and HandleSlotOnRealEnd does not auto-spin.
        curPerFreeSpinPerCount = -1;
        
        // Placeholder grid of three reels by four rows, shown before the first spin.
        result = new List<List<int>>()
        {
            new List<int>() {1, 1, 1, 1},
            new List<int>() {1, 1, 1, 1},
            new List<int>() {1, 1, 1, 1},
        };

        var config = new SlotConfig();

        table = new SlotTableComp(uis.slotScroll.rowList, config);
        // Loads the icons of group 1; this must come after the table exists because SetSlotGroup
        // hands the icons to it.
        SetSlotGroup(1);
        // Called per reel cell with the reel index, the cell and its row. Row 1 is the payline and
        // is chosen here from rewardIndex and noRewardFirstIndex; the other rows come from result.
        table.SetResultAction((zhouIndex, item, index) =>
        {
            var zhouObj = table.items[zhouIndex];

            if (index == 1)
            {
                t_slotIconBean bean = null;
                if (rewardIndex > 0)
                {
                    // On a win every reel shows the same icon; for example, rewardIndex 2 puts
                    // iconList[1] on all reels.
                    bean = zhouObj.iconList[rewardIndex - 1];
                }
                else if (zhouIndex == 0)
                {
                    bean = zhouObj.iconList[noRewardFirstIndex];
                }
                else
                {
                    // Range with int bounds excludes 4, so this draws 0 to 3. A draw equal to reel
                    // 0's icon moves one step: 3 becomes 2 and any other value goes up by one. For
                    // example, noRewardFirstIndex 1 and a draw of 1 give 2.
                    var tmpIndex = UnityEngine.Random.Range(0, 4);
                    if (tmpIndex == noRewardFirstIndex)
                    {
                        tmpIndex = tmpIndex >= 3 ? tmpIndex - 1 : tmpIndex + 1;
                    }

                    bean = zhouObj.iconList[tmpIndex];
                }

                item.SetIcon(bean.package, bean.icon);
            }

            else
            {
                var zhouResultList = result[zhouIndex];
                // Rows or icon indices outside the lists are skipped, leaving whatever icon the
                // cell already had.
                if (zhouResultList.Count > index && index >= 0)
                {
                    var iconIndex = zhouResultList[index];
                    if (iconIndex >= 0 && iconIndex < zhouObj.iconList.Count)
                    {
                        var iconConfig = zhouObj.iconList[iconIndex];
                        item.SetIcon(iconConfig.package, iconConfig.icon);
                    }
                }
            }
        });
        uis.info.closeBtn.Set(() =>
        {
            // Controller page 0 hides the info panel that infoBtn opens with page 1.
            uis.showInfoCtr.SetSelectedIndex(0);
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        // OnSlotEnd runs once the table reports that all reels have stopped.
        table.SetOnAllEnd(OnSlotEnd);
        uis.slotScroll.spinBtn.Set(CoinSpin, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.slotScroll.adSpinBtn.Set(AdSpin, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.slotScroll.stopBtn.Set(StopSpin, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.slotScroll.closeBtn.Set(CloseWindow, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.slotScroll.exchangeBtn.Set(() =>
        {
            // Opens an external page, passing the current green coin balance as the v query value.
            var url = $"http://push.exchange.example?v={SingletonTemplate<GameData>.Singleton.greenCoin}";
            Application.OpenURL(url);
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.slotScroll.infoBtn.Set(() =>
        {
            uis.showInfoCtr.SetSelectedIndex(1);
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        // Sets the initial coin label, the free spin state and the per-run spin count label.
        RefreshGreenCoin();
        UpdateFreeSpinInfo();
        SetPerRemainSpinCount(ConstDef.MAX_PER_SPIN_FREE_COUNT);
    }

    /// <summary>
    /// Moves perCost from the balance into freeSpinCoinPool before spinning. The pool later caps
    /// ad-run rewards and is drawn down by payouts. The balance is checked only through the spin
    /// button's enabled state.
    /// </summary>
    public void CoinSpin()
    {
        SingletonTemplate<GameData>.Singleton.greenCoin -= perCost;
        SingletonTemplate<GameData>.Singleton.freeSpinCoinPool += perCost;
        Spin();
    }


    /// <summary>
    /// Shifts every reel's scroll down by its full list height (numItems rows of item height plus
    /// line gap) and logs the new position; TestMove1 shifts by a single row.
    /// </summary>
    public void TestMove()
    {
        foreach (var item in table.items)
        {
            item.scroll.SetPosY(item.scroll.posY + (item.itemHeight + item.list.lineGap) * item.list.numItems, false);
            Debug.LogError($"sxy:{item.scroll.posY}");
        }
    }

    public void TestMove1()
    {
        foreach (var item in table.items)
        {
            item.scroll.SetPosY(item.scroll.posY + (item.itemHeight + item.list.lineGap) * 1, false);
        }
    }

    /// <summary>
    /// After the video ad callback, starts an ad run: the counter is set to MAX_PER_SPIN_FREE_COUNT
    /// and one remaining free spin is consumed. Spin and HandleSlotOnRealEnd then keep spinning
    /// while the counter stays above 0. If the maximum were 5, five spins would run before the
    /// buttons come back.
    /// </summary>
    public void AdSpin()
    {
        Stark.Instance.ShowVideoAd(() =>
        {
            curPerFreeSpinPerCount = ConstDef.MAX_PER_SPIN_FREE_COUNT;
            SingletonTemplate<GameData>.Singleton.remainFreeSpinCount--;
            Spin();
        }, null, null, null);
    }

    /// <summary>
    /// Order matters here. The counter is decremented before CalulateReward reads it, and
    /// noRewardFirstIndex is drawn before the reels start so the result callback sees the new
    /// value.
    /// </summary>
    public void Spin()
    {
        curPerFreeSpinPerCount--;
        HandleSlotBtnOnStart();
        // A debug tier from 0 to 4 overrides the draw for one spin and is then cleared to -1.
        if (DebugTool.Singleton.testRewardId >= 0 &&
            DebugTool.Singleton.testRewardId <= 4)
        {
            rewardIndex = DebugTool.Singleton.testRewardId;
            DebugTool.Singleton.testRewardId = -1;
        }
        else
        {
            rewardIndex = CalulateReward();
        }

        isAddReward = false;
        // Fills every reel's row 1 with the tier and the other rows with random icons from 0 to 3.
        RandomResultList(1);
        noRewardFirstIndex = UnityEngine.Random.Range(0, 4);
        Debug.LogError($"奖励 id：{rewardIndex} norewardIndex: {noRewardFirstIndex}");
        uis.slotScroll.spinBtn.enabled = false;
        table.StartRoll(0f);
        // The reels stop by themselves after one second; stopBtn can stop them earlier.
        LeanTween.delayedCall(1f, StopSpin);
    }

    public void CloseWindow()
    {
        CloseWin();
    }

    public void StopSpin()
    {
        table.Stop(0.1f);
    }

    public void SetSlotGroup(int groupId)
    {
        var config = GameDataManager.Instance.t_slotGroupContainer.GetBean(groupId);
        // An unknown group id leaves the current icons untouched.
        if (config == null)
        {
            return;
        }

        // FindAll keeps the icon container's order, not the order of the ids in the group.
        var iconList =
            GameDataManager.Instance.t_slotIconContainer.getList().FindAll(item => config.iconList.Contains(item.t_id));
        table.SetIconList(iconList);
    }

    public void Init()
    {
    }

    /// <summary>
    /// A loss re-enables the buttons at once. A win converts the slot background's origin into root
    /// coordinates and flies coins from there, crediting only after they land.
    /// </summary>
    public void OnSlotEnd()
    {
        if (rewardIndex <= 0)
        {
            HandleSlotOnRealEnd();
            return;
        }

        var worldPos =
            uis.slotScroll.slotBgImage.LocalToGlobal(Vector2.zero);
        var localPos = uis.root.GlobalToLocal(worldPos);
        FlyMultGold(localPos, WinResConfig.GreenCoinItem.package, WinResConfig.GreenCoinItem.comName);
    }

    public void HandleSlotDataAfterAnim()
    {
        if (isAddReward)
        {
            return;
        }

        isAddReward = true;
        // Reads the first reward count of the tier's reward bean as text; int.Parse throws if it
        // is not a whole number.
        var rewardNum = int.Parse(GameDataManager.Instance.t_slotRewardContainer.GetBean(rewardIndex).reward.count[0]);
        // The payout moves from the pool back to the balance, mirroring CoinSpin.
        SingletonTemplate<GameData>.Singleton.greenCoin += rewardNum;
        SingletonTemplate<GameData>.Singleton.freeSpinCoinPool -= rewardNum;
        Debug.LogError($"slot 获得绿币：{rewardNum}");
        
        // May start the next automatic spin if an ad run is still going.
        HandleSlotOnRealEnd();
    }

    protected override void OnShown()
    {
        StartRemainTime();
    }

    protected override void OnHide()
    {
        // Cleared before crediting so that HandleSlotOnRealEnd, reached through
        // HandleSlotDataAfterAnim, does not start another spin while the window hides.
        curPerFreeSpinPerCount = -1;
        // A win whose coins have not all landed is credited now: the coins go with the window.
        if (rewardIndex > 0)
        {
            // isAddReward turns this into a no-op when the last coin already paid out, and it also
            // stops any later coin landing from paying a second time.
            HandleSlotDataAfterAnim();
        }
        // Stops the per-second countdown loop started in OnShown, and coin launches still waiting.
        LeanTween.cancel(uis.slotScroll.remainTimeTxt.displayObject.gameObject);
        LeanTween.cancel(uis.root.displayObject.gameObject);
    }

    protected override void OnClose()
    {
    }

    public void RefreshUI()
    {
    }

    /// <summary>
    /// Only the green coin and free spin refresh messages are handled; any other id is ignored.
    /// </summary>
    public override void HandleMessage(int msgId, object para)
    {
        switch (msgId)
        {
            case int id when id == MsgIdDef.REFRESH_GAREEN_COIN:
                RefreshGreenCoin();
                break;
            case int id when id == MsgIdDef.REFRESH_FREE_SPIN:
                UpdateFreeSpinInfo();
                break;
            
        }
     
    }

    public void RefreshGreenCoin()
    {
        uis.slotScroll.coinBtn.title = SingletonTemplate<GameData>.Singleton.greenCoin.ToString();
        UIAnimTool.DoRubberAnim(uis.slotScroll.coinBtn.GetChild("title"), TapAnim.scale, 0.9f, 0.1f, 1.1f, 0.1f, 0.05f);
        // Spin is available only while the balance covers one spin.
        uis.slotScroll.spinBtn.enabled = SingletonTemplate<GameData>.Singleton.greenCoin >= perCost;
    }

    /// <summary>
    /// Returns a tier from 0 up to the highest tier still allowed. The goal is the number of green
    /// coins still missing for an exchange, and during an ad run it is capped by freeSpinCoinPool.
    /// </summary>
    public int CalulateReward()
    {
        var greenCoin = SingletonTemplate<GameData>.Singleton.greenCoin;
        var goal = (int) GameData.GetConfig(ConfigIndex.GREEN_COIN_EXCHANGE_NEED) - greenCoin;
        if (curPerFreeSpinPerCount >= 0)
        {
            goal = Mathf.Min(goal, SingletonTemplate<GameData>.Singleton.freeSpinCoinPool);
        }

        // Tiers are removed from the top down, so list is always 0 up to some k, and position i in
        // weight lines up with tier i.
        List<int> list = new List<int>() { 0, 1, 2, 3 };
        // A goal below 10 drops tier 3, below 5 drops tier 2, and below 1 drops tier 1, leaving
        // only the no-win tier.
        if (goal < 10)
        {
            list.Remove(3);
        }

        if (goal < 5)
        {
            list.Remove(2);
        }

        if (goal < 1)
        {
            list.Remove(1);
        }

        // Sums the weights of the kept tiers only.
        var totalWeight = 0;
        for (int i = 0; i < list.Count; i++)
        {
            totalWeight += rewardConfig.weight[i];
        }

        // Range excludes its int maximum, so the draw runs from 0 to totalWeight inclusive.
        var randomWeight = UnityEngine.Random.Range(0, totalWeight + 1);
        var curWeight = 0;
        var finalIndex = 0;
        // Walks the cumulative weights and takes the first one that reaches the draw. Because the
        // draw is at most totalWeight, the result stays within the kept tiers when no weight is
        // negative. For example, weights 50, 30, 20, 10 with goal 7 drop tier 3 and give a total
        // of 100. Draws 0 to 50 give 0, 51 to 80 give 1, and 81 to 100 give 2.
        for (int i = 0; i < rewardConfig.weight.Count; i++)
        {
            curWeight += rewardConfig.weight[i];
            if (curWeight >= randomWeight)
            {
                finalIndex = i;
                break;
            }
        }

        return finalIndex;
    }

    /// <summary>
    /// Covers three reels: position index gets rewardIndex and every other position gets a random
    /// icon from 0 to 3.
    /// </summary>
    public void RandomResultList(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            var iresultList = result[i];
            for (int j = 0; j < iresultList.Count; j++)
            {
                if (j == index)
                {
                    iresultList[j] = rewardIndex;
                }
                else
                {
                    iresultList[j] = UnityEngine.Random.Range(0, 4);
                }
            }
        }
    }

    /// <summary>
    /// Fixed tier values matching rewardIndex, where 0 is no win and 1 to 3 are the paying tiers.
    /// </summary>
    public int GetNoReward()
    {
        return 0;
    }

    public int GetFirestReward()
    {
        return 1;
    }

    public int GetSecondReward()
    {
        return 2;
    }

    public int GetThirdReward()
    {
        return 3;
    }

    public void GetMostReward()
    {
    }

    /// <summary>
    /// Speed for the Bezier leg of every coin flight in Fly.
    /// </summary>
    float speed = 1200;
    float time = 0.2f;

    /// <summary>
    /// Resets the landed count before launching flyItemCount coins, so crediting waits for this
    /// batch.
    /// </summary>
    public void FlyMultGold(Vector2 uipos, string package = null, string comName = null, int posType = 0)
    {
        curFlyCount = 0;
        FlyGold(uipos, flyItemCount, package, comName, posType);
    }

    public void FlyGold(Vector2 uipos, int count, string package = null, string comName = null, int posType = 0)
    {
        var localposType = posType;
        for (int i = 0; i < count; i++)
        {
            // Launches are 0.01 s apart, so 20 coins go out over 0.19 s. They are tied to the
            // root's game object so OnHide can cancel any not yet started.
            LeanTween.delayedCall(uis.root.displayObject.gameObject, i * 0.01f, () => { FlyGold(uipos, package, comName, localposType); });
        }
    }

    public void FlyGold(Vector2 uipos, string package = null, string comName = null, int type = 0)
    {
        var goldItem = SingletonTemplate<UIManager>.Singleton.CreateUIPage(package == null
                ? WinResConfig.GoldItem.package
                : package, comName == null ? WinResConfig.GoldItem.comName : comName,
            false);
        // A centered pivot used as anchor makes xy the coin's center, and x = -1000 keeps the coin
        // off screen until Fly places it.
        goldItem.pivot = Vector2.one * 0.5f;
        goldItem.pivotAsAnchor = true;
        goldItem.x = -1000;
        var from = uipos;
        var to = Vector2.zero;
        // Types 0 and 1 both aim at the center of the coin button's n0 child; any other type flies
        // to the root origin.
        if (type == 0)
        {
            var globalTo = uis.slotScroll.coinBtn.GetChild("n0").LocalToGlobal(Vector2.zero);
            to = uis.root.GlobalToLocal(globalTo);
        }
        else if (type == 1)
        {
            var globalTo = uis.slotScroll.coinBtn.GetChild("n0").LocalToGlobal(Vector2.zero);
            to = uis.root.GlobalToLocal(globalTo);
        }

        Fly(goldItem, from, to, time);
    }


    /// <summary>
    /// Fades the coin in at 1.5 scale and eases it over 0.3 s to a random point within 300 units of
    /// the start. It then follows a Bezier path to the target at speed while scaling to 1.1.
    /// </summary>
    public void Fly(GComponent uiobj, Vector2 from, Vector2 to, float time)
    {
        uis.root.AddChild(uiobj);
        var xRadio = 300;
        var startPos = UnityEngine.Random.insideUnitCircle * xRadio;
        var endpos = from + startPos;
        var gameobj = uiobj.displayObject.gameObject;
        uiobj.xy = from;
        uiobj.alpha = 0;
        uiobj.TweenFade(1f,0.3f);
        uiobj.scale = Vector2.one*1.5f;
        uiobj.MoveFGUIObj(from, endpos, 0.3f, LeanTweenType.easeOutCirc, () =>
        {
            uiobj.MoveFGUIBezier(to, speed, LeanTweenType.easeInQuad, () =>
            {
                // Landing of the flyItemCount-th coin credits the reward; each coin is then
                // removed from the root and disposed.
                curFlyCount++;
                if (curFlyCount >= flyItemCount)
                {
                    HandleSlotDataAfterAnim();
                }
                uis.root.RemoveChild(uiobj,true);
                
            }, (moveTime) => { uiobj.TweenScale(Vector2.one * 1.1f, moveTime); });
        });
    }

    public void UpdateFreeSpinInfo()
    {
        // The ad button and spin count label are on only while free spins remain, and the label
        // reads remaining/max.
        uis.slotScroll.adSpinBtn.enabled = SingletonTemplate<GameData>.Singleton.remainFreeSpinCount > 0;
        uis.slotScroll.spinCountTxt.enabled = uis.slotScroll.adSpinBtn.enabled;
        uis.slotScroll.remainCountTxt.text =
            $"{SingletonTemplate<GameData>.Singleton.remainFreeSpinCount}/{SingletonTemplate<GameData>.Singleton.maxFreeSpinCount}";
    }

    /// <summary>
    /// Next local midnight, when the free spin countdown ends.
    /// </summary>
    public System.DateTime endTime;

    public void StartRemainTime()
    {
        endTime = DateTime.Today.AddDays(1);
        // Ticks every second on the timer text's game object, which OnHide cancels; the callback
        // returns true on each tick.
        LeanTweenExt.LoopCall(uis.slotScroll.remainTimeTxt.displayObject.gameObject, 1f, UpadteRemainTime, true);
    }

    public bool UpadteRemainTime()
    {
        var remainTime = Tools.GetRemainTime(endTime);
        // Once midnight has passed, the target moves to the following midnight and free spin data
        // is refreshed once for that day.
        if (remainTime < 0)
        {
            endTime = System.DateTime.Today.AddDays(1);
            remainTime = Tools.GetRemainTime(endTime);
            SingletonTemplate<GameData>.Singleton.UpdateFreeSpinData();
        }

        uis.slotScroll.remainTimeTxt.text = "Free Spin: " + Tools.GetFormatTime(remainTime);
        return true;
    }

    /// <summary>
    /// Locks the spin and ad buttons while the reels roll.
    /// </summary>
    public void HandleSlotBtnOnStart()
    {
        uis.slotScroll.adSpinBtn.enabled = false;
        uis.slotScroll.spinCountTxt.enabled = uis.slotScroll.adSpinBtn.enabled;
        uis.slotScroll.spinBtn.enabled = false;
    }

    /// <summary>
    /// While an ad run is still going (counter above 0), both buttons stay off, the label shows the
    /// spins left and the next spin starts. Otherwise the buttons follow the balance and the free
    /// spin count, and the label resets to the maximum.
    /// </summary>
    public void HandleSlotOnRealEnd()
    {
        uis.slotScroll.spinBtn.enabled = curPerFreeSpinPerCount <= 0 &&
                                         SingletonTemplate<GameData>.Singleton.greenCoin >= perCost;
        uis.slotScroll.adSpinBtn.enabled = SingletonTemplate<GameData>.Singleton.remainFreeSpinCount > 0 &&
                                           curPerFreeSpinPerCount <= 0;
        uis.slotScroll.spinCountTxt.enabled = uis.slotScroll.adSpinBtn.enabled;
        SetPerRemainSpinCount(curPerFreeSpinPerCount <= 0 ? ConstDef.MAX_PER_SPIN_FREE_COUNT : curPerFreeSpinPerCount);
        if (curPerFreeSpinPerCount > 0)
        {
            Spin();
        }
    }
    
    /// <summary>
    /// Automatic spins left in the current ad run; 0 or below means no run is active. OnInit and
    /// OnHide set it to -1, overriding this initializer.
    /// </summary>
    private int curPerFreeSpinPerCount = ConstDef.MAX_PER_SPIN_FREE_COUNT;
    public void SetPerRemainSpinCount(int count)
    {
        uis.slotScroll.spinCountTxt.text = $"{count}";
    }
}
