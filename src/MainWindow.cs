/*
 * Runs the main lobby HUD: the level strip, the gold and green-coin counters, the combo countdown,
 * the buff offer and active buff list, and the touch that starts a game. OnInit loads packages,
 * subscribes to buff events and binds buttons and the joystick. After that, the window is driven
 * by HandleMessage ids sent from other windows and by EventDispatcher buff events that rebuild the
 * virtual buff list. Two stored LeanTween ids let the combo and buff countdowns cancel their
 * previous run before starting again.
 */
using System;
using static DataComponent;
using FairyGUI;
using UnityEngine;
using Random = UnityEngine.Random;

public class MainWindow : BaseWindow
{

	private UIExport_MainWindowByName uis;

    /// <summary>
    /// Set on settingBtn touch-begin in debug mode. A hold longer than one second opens the debug
    /// panel.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Whole seconds left on the combo countdown, as shown in timeTxt.
    /// </summary>
    public int countDown;
    /// <summary>
    /// LeanTween unique id of the buff-offer countdown. It is cancelled in HideBuff and before each
    /// new offer.
    /// </summary>
    private int buffTimer;
    private BuffType curBuffType;
    /// <summary>
    /// LeanTween unique id of the combo countdown. It is cancelled on INIT and before each combo
    /// update.
    /// </summary>
    private int timer = 1;
    private float speed = 1000f;
    private float time = 0.2f;

	public MainWindow() : base("MainWindow")
	{
	}

	protected override void OnInit()
	{
		UIManager.Singleton.LoadPackage(WinResConfig.MainWindow.package);
        UIManager.Singleton.LoadPackage("BottomInfo");
        UIManager.Singleton.LoadPackage("Battle");


        // Removing before adding keeps a repeated OnInit from registering the same handler twice.
        EventDispatcher.Singleton.RemoveListener(EventID.onRemoveBuff, OnRemoveBuff);
        EventDispatcher.Singleton.AddListener(EventID.onRemoveBuff, OnRemoveBuff);

        EventDispatcher.Singleton.RemoveListener(EventID.onHandleBuff, OnHandleBuff);
        EventDispatcher.Singleton.AddListener(EventID.onHandleBuff, OnHandleBuff);

        contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.MainWindow.package, WinResConfig.MainWindow.comName);
		uis = new UIExport_MainWindowByName(contentPane);

        // Cleared so that the first touch is allowed to start a game.
        isStart = false;

        uis.combo.root.visible = false;
       
        uis.main.shopBtn.Set(() =>
        {
            uis.pageCtrCtr.SetSelectedIndex(3);
            UpdateSlotBtn();
            UIManager.Singleton.OpenWindow(WinResConfig.SkinWindow.comName, UILayer.HUD, true);
        },TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        InitBuff();

        // The slot button layout comes from a DebugTool setting, and all three green-coin buttons
        // open the same slot window.
        uis.slotBtnCtr.SetSelectedIndex(DebugTool.Singleton.slotBtnType);
        uis.greenCoin1Btn.Set(OpenSlotWindow, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.greenCoin2Btn.Set(OpenSlotWindow, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.greenCoin3Btn.Set(OpenSlotWindow, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        uis.main.moregameBtn.Set(() =>
        {

        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.main.moregameBtn.visible = false;

        UpdateSlotBtn();

        UpdateFruitBtn();

        // In the ad callback, the fruit window is opened before the isCurBoss value is sent to it
        // as a message.
        uis.main.fruitAdBtn.Set(() =>
        {
            Singleton<Stark>.Instance.ShowVideoAd(() =>
            {
                UIManager.Singleton.OpenWindow(WinResConfig.FruitWindow.comName, UILayer.HUD, true);
                UIManager.Singleton.SendWindowMessage(WinResConfig.FruitWindow.comName, (int)MsgID.Msg_Fruit_InvalidRewardId, GameData.Singleton.GetValue(DataKey.isCurBoss));
            });
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        uis.main.settingBtn.Set(() =>
        {
            UIManager.Singleton.OpenWindow(typeof(SettingWindow), UILayer.HUD, true);
            Tools.ShowInterstitial(3);
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        uis.debugComp.root.visible = false;
        // In debug mode only, a hold on settingBtn lasting more than one second between touch
        // begin and touch end shows the debug component.
        if (DebugTool.Singleton.IsDebug)
        {
            Debug.LogError("Open Debug Comp Model");

            DebugComp debugComp = new DebugComp();
            debugComp.Init(uis.debugComp);
            debugComp.Hide();

            uis.main.settingBtn.onTouchBegin.Set(() =>
            {
                startTime = Time.realtimeSinceStartup;
                Debug.LogError("touch onTouchBegin :  start:" + startTime);
            });
            uis.main.settingBtn.onTouchEnd.Set(() =>
            {
                Debug.LogError("touch end : " + Time.realtimeSinceStartup + " start:" + startTime);
                if (Time.realtimeSinceStartup - startTime > 1)
                {
                    debugComp.Show();
                }
            });
        }

        uis.main.touchBeginLoader.onTouchBegin.Set(OnTouchBegin);

        uis.main.achievementBtn.visible = false;
        uis.main.replayBtn.visible = false;
        uis.main.noadBtn.visible = false;

        uis.joystick.root.visible = false;
        // The joystick stays hidden until message 14 arrives with a parameter of 1.
        Player.SetUIJoyStick(uis.joystick);

        RefreshGreenCoin();
        Debug.LogError("green coin:" + GameData.Singleton.greenCoin);
    }

    public void UpdateSlotBtn()
    {
        Debug.LogError("--------->PushGameCtr.Singleton.curLevelId:" + PushGameCtr.Singleton.curLevelId + ", PushGameCtr.Singleton.IsGoldLevel()" + PushGameCtr.Singleton.IsGoldLevel() + ", uis.pageCtrCtr.selectedIndex :" + uis.pageCtrCtr.selectedIndex);
    }

    public void UpdateFruitBtn()
    {
        // The fruit ad button shows only under the new unlock mode and only after level 10.
        uis.main.fruitAdBtn.visible = !DebugTool.Singleton.UseOldUnlockWeapon && PushGameCtr.Singleton.curLevelId > 10;
    }

    public void OnTouchBegin(EventContext context)
    {
        // The start is delayed by 0.1 s after the touch.
        LeanTween.delayedCall(0.1f, Start);
    }
    bool isStart = false;
    /// <summary>
    /// Ignored while a start is pending or the spin window is open. isStart stays true for one
    /// second, so repeated touches within that second call FirstStart only once.
    /// </summary>
    public void Start()
    {
        if (isStart || GameData.Singleton.isSpinWindowOpen)
        {
            return;
        }
        isStart = true;
        LeanTween.delayedCall(1f, () =>
        {
            isStart = false;
        });
        PushGameCtr.Singleton.FirstStart();
    }

    public void OpenSlotWindow()
    {
        UIManager.Singleton.OpenWindow(WinResConfig.SlotWindow.comName, UILayer.HUD, true);
    }

    protected override void OnShown()
    {
        RefreshUI();
    }

    protected override void OnHide()
    {
    }

    protected override void OnClose()
    {
    }

    public void RefreshUI()
    {
        // Uses the saved current level, defaulting to 1.
        SetCurLevel(GameData.Singleton.GetValue(DataKey.curLevel, 1));
        uis.goldBtn.text = GameData.Singleton.GetValue(DataKey.oneGameTotal).ToString();
    }

    public void RefreshCoin()
    {
        uis.goldBtn.text = GameData.Singleton.GetValue(DataKey.oneGameTotal).ToString();
    }
    public override void HandleMessage(int msgId, object para)
    {
        if (msgId == 100)
        {
            RefreshUI();
        }
        // pageCtrCtr page 3 is used for HIDE_BOTTOM and the shop, page 1 for REFRESH_UI, and page
        // 0 for INIT.
        if (msgId == (int)MainWindowMsg.HIDE_BOTTOM)
        {
            uis.pageCtrCtr.SetSelectedIndex(3);
            UpdateSlotBtn();
            RefreshUI();
        }
        else if(msgId == (int)MainWindowMsg.REFRESH_UI)
        {
            RefreshUI();
            uis.pageCtrCtr.SetSelectedIndex(1);
            UpdateSlotBtn();
            StarkUI.instance.CloseSpinButton();
        }
        else if (msgId == (int)MainWindowMsg.INIT)
        {
            uis.pageCtrCtr.SetSelectedIndex(0);
            UpdateSlotBtn();
            LeanTween.cancel(timer);
            uis.combo.root.visible = false;
            StarkUI.instance.ShowSpinButton();
            StarkUI.instance.RefreshProgressUI();
        }
        if (msgId == (int)LayoutCommand.LayoutCommand_ComboUpdate)
        {
            uis.combo.coinTxt.text = "x" + para.ToString();
            Debug.Log("coinTxt.text:" + uis.combo.coinTxt.text);
            uis.combo.root.visible = true;
            
            // countDown starts at comboCd, but the tween always runs from 5 to 0 over 5 s and
            // overwrites countDown with the ceiling of t. For example, t = 3.2 shows 4, and
            // reaching 0 hides the panel.
            countDown = GameData.Singleton.comboCd;

            uis.combo.timeImage.fillAmount = 1;
            uis.combo.timeTxt.text = countDown.ToString();
            uis.combo.numTransition.Play();
            // Cancelling first means only one countdown ever drives the combo panel.
            LeanTween.cancel(timer);
            timer = LeanTween.value(5f, 0.0f, 5f).setOnUpdate((float t) =>
            {
                if (t > 0)
                {
                    uis.combo.timeImage.fillAmount = t / 5f;
                    countDown = Mathf.CeilToInt(t);
                    uis.combo.timeTxt.text = countDown.ToString();
                }
                else
                {
                    uis.combo.root.visible = false;
                }
            }).uniqueId;
        }
        if (msgId == (int)LayoutCommand.LayoutCommand_ShowDiamond)
        {
            uis.goldBtn.text = para.ToString();
        }
        // Rebuilds the level strip from PushGameCtr's curLevelId instead of the saved level.
        if (msgId == 13)
        {
            SetCurLevel(PushGameCtr.Singleton.curLevelId);
        }
        if (msgId == 14)
        {
            uis.joystick.root.visible = (int)para == 1;
        }
        if (msgId == 23)
        {
            DoGoldTxtAnim();
        }
        if (msgId == (int)LayoutCommand.LayoutCommand_ShowGreenCoin)
        {
            RefreshGreenCoin();
        }
        if (msgId == (int)MainWindowMsg.UPDATE_WEAPON)
        {
            UpdateSlotBtn();
            UpdateFruitBtn();
        }
        if (msgId == (int)MainWindowMsg.SHOW_BUFF)
        {
            // An offer needs the level to be at least BuffStartLevel, a non-gold level, and a roll
            // from 0 to 99 that is at most ShowBuffWeight. For example, a weight of 30 passes on
            // 31 of the 100 rolls.
            if (PushGameCtr.Singleton.curLevelId < BuffConfig.Singleton.BuffStartLevel || PushGameCtr.Singleton.IsGoldLevel() || UnityEngine.Random.Range(0, 100) > BuffConfig.Singleton.ShowBuffWeight)
            {
                return;
            }
            BuffItem item =  GameData.Singleton.buffs.GetRandomBuff();
            if (item != null)
            {
                Debug.LogError("random:" + item.type);
                ShowBuff(item.type);
            }
        }
        if (msgId == 1001)
        {
            RefreshCoin();
        }
    }

    public void DoGoldTxtAnim()
    {
        UIAnimTool.DoRubberAnim(uis.goldBtn.GetChild("title"), TapAnim.scale, 0.9f, 0.1f, 1.15f, 0.1f, 0.05f, null);
    }

    /// <summary>
    /// Shows five consecutive levels starting two below the current one, never below 1. For
    /// example, curLevel 7 shows 5 to 9, while curLevel 2 or 1 shows 1 to 5.
    /// </summary>
    public void SetCurLevel(int curLevel)
    {
        var firstLevel = Mathf.Clamp(curLevel - 2 , 1, curLevel);
        SetLevelBtn(uis.subLevel.level1Btn, firstLevel + 0, curLevel);
        SetLevelBtn(uis.subLevel.level2Btn, firstLevel + 1, curLevel);
        SetLevelBtn(uis.subLevel.level3Btn, firstLevel + 2, curLevel);
        SetLevelBtn(uis.subLevel.level4Btn, firstLevel + 3, curLevel);
        SetLevelBtn(uis.subLevel.level5Btn, firstLevel + 4, curLevel);
    }

    public void SetLevelBtn(GButton levelButton, int level, int curLevel)
    {
        var levelData = LevelConfig.Singleton.getLevel(level);
        levelButton.GetChild("levelTxt").text = (level).ToString();

        // Status page 1 marks passed levels, page 2 the current level, and page 0 future levels.
        levelButton.GetController("status").SetSelectedIndex(level < curLevel? 1 : (level == curLevel ? 2: 0));

        // A tip icon appears only on current or future levels whose tipIcon is non-empty and not
        // "0".
        bool showTip = !string.IsNullOrEmpty(levelData.tipIcon) && levelData.tipIcon != "0" && !(curLevel > level);
        levelButton.GetController("showTip").SetSelectedIndex(showTip?1:0);
        if (showTip)
        {
            levelButton.GetChild("iconLoader").asLoader.url = UIManager.Singleton.GetItemUrl("Main", levelData.tipIcon);
        }
    }

    public void RefreshGreenCoin()
    {
        uis.greenCoin1Btn.title = GameData.Singleton.greenCoin.ToString();
        uis.greenCoin2Btn.title = GameData.Singleton.greenCoin.ToString();
        uis.greenCoin3Btn.title = GameData.Singleton.greenCoin.ToString();
    }

    /// <summary>
    /// The list is virtual, so onBuffRender fills items on demand. The ad button adds the offered
    /// buff after the video ad callback, and both buttons hide the offer.
    /// </summary>
    public void InitBuff()
    {
        uis.buffList.SetVirtual();
        uis.buffList.itemRenderer = onBuffRender;
        uis.buffComp.root.visible = false;
        uis.buffComp.adBtn.Set(() =>
        {
            Singleton<Stark>.Instance.ShowVideoAd(()=>
            {
                // A curBuffType with value zero is never added.
                if (curBuffType > 0)
                {
                    GameData.Singleton.buffs.AddBuff(curBuffType);
                }
                HideBuff();
            });
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);
        uis.buffComp.noBtn.Set(() =>
        {
            HideBuff();
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        UpdateBuffList();
    }

    /// <summary>
    /// Stores the offered type for adBtn and shows its icon. It then runs a 5-second fill from 1 to
    /// 0 and hides the offer when that finishes. Cancelling the earlier tweens first lets a new
    /// offer restart the countdown.
    /// </summary>
    public void ShowBuff(BuffType id)
    {
        curBuffType = id;
        uis.buffComp.iconLoader.url = UIManager.Singleton.GetItemUrl("Main", "btn_buff_" + (int)curBuffType);
        uis.showBuffCtr.SetSelectedIndex(1);
        Debug.LogError("Show SetSelectedIndex 1");

        uis.buffComp.root.visible = true;
        LeanTween.cancel(uis.buffComp.root.displayObject.gameObject);
        LeanTween.cancel(buffTimer);
        buffTimer = LeanTween.value(uis.buffComp.root.displayObject.gameObject, 1.0f, 0, 5).setOnUpdate((float val) =>
        {
            uis.buffComp.timeImage.fillAmount  = val;
        }).setOnComplete(() =>
        {
            HideBuff();
        }).uniqueId;
    }

    /// <summary>
    /// Cancels the countdown and switches showBuffCtr to page 0. buffComp.root.visible is left
    /// unchanged.
    /// </summary>
    public void HideBuff()
    {
        LeanTween.cancel(buffTimer);
        uis.showBuffCtr.SetSelectedIndex(0);
        Debug.LogError("Show SetSelectedIndex 0");
    }

    /// <summary>
    /// Called by the virtual list for each visible index, reading items[index]. The remaining time
    /// is taken once from endTime and then reduced by one each second. At zero or below the buff is
    /// removed, and once it goes negative the loop stops.
    /// </summary>
    public void onBuffRender(int index, GObject item)
    {
        BuffItem buff = GameData.Singleton.buffs.items[index];
        UIExport_BuffItemByName itemUI = new UIExport_BuffItemByName(item.asCom);
        itemUI.iconLoader.url = UIManager.Singleton.GetItemUrl("Main", "btn_buff_" + (int)buff.type);
        float remainTime = Tools.GetRemainTime(buff.endTime);

        // The virtual list reuses item objects, so tweens on this object are cancelled before the
        // new per-second loop starts.
        LeanTween.cancel(item.displayObject.gameObject);
        item.displayObject.gameObject.LoopCall(1f, ()=> {
            itemUI.timeTxt.text = Tools.GetFormatMinuteTime((int)remainTime);
            remainTime -= 1f;
            if (remainTime <= 0f)
            {
                GameData.Singleton.buffs.RemoveBuff(buff.type);
            }
            return remainTime >= 0f;
        }, true);
    }

    public void OnHandleBuff(int evtId, object para)
    {
        // Buff events can arrive before OnInit has created uis, so this returns early in that
        // case.
        if (uis == null || uis.root == null)
        {
            return;
        }
        UpdateBuffList();
    }
    public void OnRemoveBuff(int evtId, object para)
    {
        if (uis == null || uis.root == null)
        {
            return;
        }
        UpdateBuffList();
    }

    public void UpdateBuffList()
    {
        // numItems is set before the refresh so the list renders exactly one item per active buff.
        uis.buffList.numItems = GameData.Singleton.buffs.items.Count;
        Debug.LogError("---------------------- count;" + GameData.Singleton.buffs.items.Count);
        uis.buffList.RefreshVirtualList();
    }
}
