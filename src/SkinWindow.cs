/*
 * Runs a three-page shop window for weapons, skins and motions. Each page fills a virtual list
 * from its data container, and list row i always maps to item id i + 1. Clicking a row previews
 * its model and equips the item at once if it is unlocked; otherwise it shows a coin price, an
 * unlock level or an ad option. Three fields carry state across all methods: curPageIndex,
 * curSelectId and curUseId. The game is paused while the window is up, each show reopens the
 * weapon page, and closing resumes the game and hides the preview models.
 */
using FairyGUI;
using UnityEngine;

public class SkinWindow : BaseWindow
{
    /// <summary>
    /// Generated accessors for the children of contentPane. They are created in OnInit, and every
    /// other method reads them, so OnInit must run before anything else.
    /// </summary>
    UIExport_SkinWindowByName uis;
    /// <summary>
    /// Id (1-based) of the highlighted row on the current page. The renderers compare it with each
    /// row to set the "select" controller.
    /// </summary>
    private int curSelectId;
    /// <summary>
    /// Id equipped on the current page. It is loaded from GameData when the page switches and
    /// updated when an unlocked item is clicked. The renderers draw this row in the "in use" state.
    /// </summary>
    private int curUseId;
    /// <summary>
    /// 0 is weapons, 1 is skins, 2 is motions and -1 is no page. Resetting it to -1 stops
    /// OnClickMenuBtn from skipping a rebuild of the page it is already on.
    /// </summary>
    private int curPageIndex = -1;
    public SkinWindow() : base("SkinWindow") { }


    protected override void OnInit()
    {
        UIManager.Singleton.LoadPackage(WinResConfig.SkinWindow.package);
        contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.SkinWindow.package, WinResConfig.SkinWindow.comName, true);
        uis = new UIExport_SkinWindowByName(contentPane);
        // Closing tells the main window to re-initialise, hides this window, calls the player's
        // skin/weapon check with -1, hides the preview models and unpauses the game.
        uis.closeBtn.onClick.Set(() => {
            UIManager.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.INIT, null);
            UIManager.Singleton.HideWindow(WinResConfig.SkinWindow.comName);
            Player.Singleton.CheckSwitchSkinOrWeapon(-1);
            ModelCtr.Singleton.HideAll();
            var mgr = PushGameCtr.Singleton;
            mgr.isPause = false;
            GameData.Singleton.GetValue(GameDataID.WeaponUnlock, 0);
            GameData.Singleton.GetValue(GameDataID.Skin, 0);
            GameData.Singleton.GetValue(GameDataID.Motion, 0);
        });
        curPageIndex = -1;
        uis.weaponBtn.onClick.Set(() =>
        {
            Debug.LogError("on click weapon");
            OnClickMenuBtn(0);
        });
        uis.skinBtn.onClick.Set(() =>
        {
            OnClickMenuBtn(1);
        });
        uis.motionBtn.onClick.Set(() =>
        {
            OnClickMenuBtn(2);
        });
        // When the rewarded video finishes, AdUnlockItem unlocks the selected item of the current
        // page without charging coins. The other three callbacks are passed as null.
        uis.adBtn.Set(() => {
            Singleton<Stark>.Instance.ShowVideoAd(() => {

                AdUnlockItem();
            }, null, null, null);
        }, TapAnim.scale, 0.95f, 0.1f, 1.05f, 0.1f);

        // Being virtual, the list only has objects for visible rows and rebinds them through
        // onRenderItem. That is why single-row refreshes may find no child.
        uis.itemList.SetVirtual();
        uis.itemList.itemRenderer = onRenderItem;
        uis.itemList.onClickItem.Set(onClickItem);

        uis.unlockBtn.onClick.Set(() => {
            
            // Example: selectedIndex 4 gives item id 5. Page 1 buys a skin, any page other than 0
            // buys a motion, and the weapon page does nothing here. If gold is 300 and the price
            // is 500, nothing changes and no message is shown.
            int id = uis.itemList.selectedIndex + 1;
            if (curPageIndex == 1)
            {
                int gold = GameData.Singleton.GetValue(GameDataID.Gold, 0);
                var bean = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(id);
                if (gold >= bean.coin)
                {
                    GameData.Singleton.SetUnlockSkin(id);
                    GameData.Singleton.SubGold(bean.coin);
                    RefreshUI();
                }

            }
            else if (curPageIndex != 0)
            {
                int gold = GameData.Singleton.GetValue(GameDataID.Gold, 0);
                var bean = Data.Containers.GameDataManager.Instance.t_motionContainer.GetBean(id);
                if (gold >= bean.coin)
                {
                    GameData.Singleton.SetUnlockMotion(id);
                    GameData.Singleton.SubGold(bean.coin);
                    RefreshUI();
                }
            }
        });

        // The game pauses as soon as the window is built. RefreshWeaponUI pauses it again on every
        // show.
        var mgr = PushGameCtr.Singleton;
        mgr.isPause = true;
    }

    /// <summary>
    /// Unlocks the selected item for free on whichever page is open. RefreshUI then re-runs the
    /// item click, which equips the newly unlocked item and saves it where that page's click
    /// handler does so.
    /// </summary>
    void AdUnlockItem()
    {
        int id = uis.itemList.selectedIndex + 1;
        if (curPageIndex == 0)
        {
            GameData.Singleton.SetUnlockWeapon(id);
            var bean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(id);
        }
        else if (curPageIndex == 1)
        {
            GameData.Singleton.SetUnlockSkin(id);
            var bean = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(id);
        }
        else if (curPageIndex == 2)
        {
            GameData.Singleton.SetUnlockMotion(id);
            var bean = Data.Containers.GameDataManager.Instance.t_motionContainer.GetBean(id);
        }
        RefreshUI();
    }

    /// <summary>
    /// 点击菜单按钮
    /// </summary>
    /// <param name="index"></param>
    public void OnClickMenuBtn(int index)
    {
        // A repeat click on the active tab is ignored. Callers that need a full rebuild set
        // curPageIndex to -1 first.
        if (curPageIndex == index)
        {
            return;
        }
        curPageIndex = index;
        switch (index)
        {
            case 0:
                ShowWeaponView();
                break;
            case 1:
                ShowSkinView();
                break;
            case 2:
                ShowMotionView();
                break;
        }
        // By now the view has set the row count and selected the equipped row. Calling onClickItem
        // with no event runs the click handler on that row, so the preview model and buttons match
        // the equipped item.
        uis.menuBtnCtr.SetSelectedIndex(curPageIndex);
        uis.itemList.RefreshVirtualList();
        uis.itemList.onClickItem.Call();
    }

    /// <summary>
    /// The event argument is never read, so RefreshUI can pass null. Any page other than 0 or 1,
    /// including -1, is handled as motions.
    /// </summary>
    void onClickItem(EventContext content)
    {
        if (curPageIndex == 0)
        {
            OnClickWeaponItem();
        }
        else if (curPageIndex == 1)
        {
            OnClickSkinItem();
        }
        else
        {
            OnClickMotionItem();
        }
        // Redraws every visible row, because a click can change both curSelectId and curUseId.
        uis.itemList.RefreshVirtualList();
    }

    /// <summary>
    /// An unlocked skin is equipped just by clicking it: it is saved as Skin, becomes curUseId, and
    /// the previously equipped row is redrawn. A locked skin shows its coin price on unlockBtn, and
    /// goldRedCtr goes to 1 when gold is below the price. The ad controller always stays at 0 on
    /// this page.
    /// </summary>
    public void OnClickSkinItem()
    {
        int index = uis.itemList.selectedIndex;
        int itemId = index + 1;
        curSelectId = itemId;

        // 是否已解锁当前选项
        bool isUnlock = GameData.Singleton.IsUnlockSkin(index + 1);

        if (isUnlock)
        {
            GameData.Singleton.SetValue(GameDataID.Skin, curSelectId);

            int oldUseId = curUseId;
            curUseId = curSelectId;
            Debug.LogError("refresh:" + oldUseId);
            RefreshSkinItem(oldUseId - 1);
        }

        uis.unlockTxt.visible = false;
        // 显示解锁/广告
        uis.unlockBtn.visible = !isUnlock;
        uis.showADCtr.SetSelectedIndex(0);
        var bean = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(itemId);
        if (bean != null)
        {
            ModelCtr.Singleton.LoadSkinModel(bean.model, "idle", false);

            if (!isUnlock)
            {
                // 更改购买按钮显示
                uis.unlockBtn.title = bean.coin.ToString();
                // 金币数量变色
                uis.goldRedCtr.SetSelectedIndex(GameData.Singleton.GetValue(GameDataID.Gold, 0) < bean.coin ? 1 : 0);
            }
        }
    }
    /// <summary>
    /// Loads the weapon's "UI" model for preview. An unlocked weapon becomes curUseId, but it is
    /// written to WeaponUnlock only under UseOldUnlockWeapon. A locked weapon shows the pass level
    /// from GetUnlockWeaponLevel in unlockTxt instead of a price.
    /// </summary>
    public void OnClickWeaponItem()
    {
        int index = uis.itemList.selectedIndex;
        int itemId = index + 1;
        bool isUnlock = GameData.Singleton.IsUnlockWeapon(index+1);
        curSelectId = index + 1;

        var bean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(itemId);
        if (bean != null)
        {
            // 加载武器模型
            ModelCtr.Singleton.LoadWeaponModel(bean.model+"UI", "idle", bean.anim);
            
        }

        if (isUnlock)
        {
            if (DebugTool.Singleton.UseOldUnlockWeapon)
            {
                GameData.Singleton.SetValue(GameDataID.WeaponUnlock, curSelectId);
            }

            int oldUseId = curUseId;
            curUseId = curSelectId;
            RefreshWeaponItem(oldUseId - 1);

        }
        else
        {

            int pass_level = GameData.Singleton.GetUnlockWeaponLevel(bean.t_id);
            uis.unlockTxt.text = "第 " + pass_level + " 关解锁";
        }
        
        uis.unlockTxt.visible = !isUnlock;

        // Under the old unlock mode, a locked weapon whose unlockLevel is below the current level
        // gets ad state 2. For example, unlockLevel 3 at curLevelId 5 gives 2, and unlockLevel 5
        // at level 5 gives 0. Every other case uses 0.
        if (DebugTool.Singleton.UseOldUnlockWeapon)
        {

            if (GameData.Singleton.IsUnlockWeapon(index + 1))
            {
                uis.showADCtr.SetSelectedIndex(0);
            }
            else
            {
                var weaponBean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(itemId);

                if (weaponBean.unlockLevel < PushGameCtr.Singleton.curLevelId)
                {
                    uis.showADCtr.SetSelectedIndex(2);
                }
                else
                {
                    uis.showADCtr.SetSelectedIndex(0);
                }
            }
        }
        else
        {
            uis.showADCtr.SetSelectedIndex(0);
        }
                
    }
    /// <summary>
    /// Equips an unlocked motion and saves it as Motion. A locked motion shows its price and ad
    /// state 1. The preview plays the motion's animation on the currently saved skin's model, and
    /// nothing loads if no skin bean matches the saved id.
    /// </summary>
    public void OnClickMotionItem()
    {
        int index = uis.itemList.selectedIndex;
        int itemId = index + 1;
        curSelectId = itemId;

        bool isUnlock = GameData.Singleton.IsUnlockMotion(index + 1);

        if (isUnlock)
        {
            GameData.Singleton.SetValue(GameDataID.Motion, curSelectId);
            int oldUseId = curUseId;
            curUseId = curSelectId;
            RefreshMotionItem(oldUseId - 1);
        }

        // 显示解锁/广告
        uis.unlockBtn.visible = !isUnlock;
        uis.unlockTxt.visible = false;
        uis.showADCtr.SetSelectedIndex(isUnlock ? 0 : 1);


        var bean = Data.Containers.GameDataManager.Instance.t_motionContainer.GetBean(itemId);
        if (bean != null)
        {
            var curSkin = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(GameData.Singleton.GetValue(GameDataID.Skin, 0));

            if (curSkin != null)
            {
                ModelCtr.Singleton.LoadMotionModel(curSkin.model, bean.animName, false);
            }

            if (!isUnlock)
            {
                // 更改购买按钮显示
                uis.unlockBtn.title = bean.coin.ToString();
                // 金币数量变色
                uis.goldRedCtr.SetSelectedIndex(GameData.Singleton.GetValue(GameDataID.Gold, 0) < bean.coin ? 1 : 0);
            }
        }
    }



    /// <summary>
    /// Called by the virtual list for each visible row as it is bound, and dispatches on the same
    /// page rule as onClickItem.
    /// </summary>
    void onRenderItem(int index, GObject obj)
    {
        GButton button = obj.asButton;
        if (curPageIndex == 0)
        {
            RefreshWeaponItem(index, button);
        }
        else if (curPageIndex == 1)
        {
            RefreshSkinItem(index, button);
        }
        else
        {
            RefreshMotionItem(index, button);
        }
    }

    /// <summary>
    /// The "state" controller uses 0 for rows with no data, 1 for locked, 2 for unlocked and 3 for
    /// in use. The "select" controller uses 0 for the highlighted row and 1 for the rest. Weapons
    /// only reach state 3 under UseOldUnlockWeapon; otherwise the equipped weapon is drawn as 2.
    /// </summary>
    public void RefreshWeaponItem(int index, GButton btn)
    {
        int itemId = index + 1;
        Controller ctr = btn.GetController("state");
        
        var bean = Data.Containers.GameDataManager.Instance.t_weaponContainer.GetBean(itemId);

        if (bean == null)
        {
            ctr.SetSelectedIndex(0);
            return;
        }


        btn.icon = UIManager.Singleton.GetItemUrl("Skin", bean.icon);


        // 是否已解锁当前选项
        bool isUnlock = GameData.Singleton.IsUnlockWeapon(itemId);


        // 更改为选中状态
        btn.GetController("select").SetSelectedIndex(curSelectId == itemId ? 0 : 1);


        if (curUseId == itemId && isUnlock)
        {
            if (DebugTool.Singleton.UseOldUnlockWeapon)
            {
                ctr.SetSelectedIndex(3);
            }
            else
            {
                ctr.SetSelectedIndex(isUnlock ? 2 : 1);
            }
        }
        else
        {   
            ctr.SetSelectedIndex(isUnlock ? 2 : 1);
        }
    }

    /// <summary>
    /// Unlike the weapon version, this sets the select state before checking for a bean, so rows
    /// without data still get it.
    /// </summary>
    public void RefreshSkinItem(int index, GButton btn)
    {
        int itemId = index + 1;

        // 更改为选中状态
        btn.GetController("select").SetSelectedIndex(curSelectId == itemId ? 0 : 1);

        Controller ctr = btn.GetController("state");

        var bean = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(itemId);
        if (bean == null)
        {
            ctr.SetSelectedIndex(0);
            return;
        }
        // 设置图标
        btn.icon = UIManager.Singleton.GetItemUrl("Skin", bean.icon);

        // 是否已解锁当前选项
        bool isUnlock = GameData.Singleton.IsUnlockSkin(itemId);

        if (curUseId == itemId && isUnlock)
        {
            ctr.SetSelectedIndex(3);
        }
        else
        {
            Debug.LogError("skin id:"+index+" curUseId:"+ curUseId);
            ctr.SetSelectedIndex(isUnlock ? 2 : 1);
        }

    }
    /// <summary>
    /// Same state mapping as skins: 1 locked, 2 unlocked, 3 equipped, 0 when there is no data row.
    /// </summary>
    public void RefreshMotionItem(int index, GButton btn)
    {
        int itemId = index + 1;

        // 更改为选中状态
        btn.GetController("select").SetSelectedIndex(curSelectId == itemId ? 0 : 1);

        Debug.LogError("Refresh motion"+index);
        Controller ctr = btn.GetController("state");
        var bean = Data.Containers.GameDataManager.Instance.t_motionContainer.GetBean(itemId);

        if (bean == null)
        {
            ctr.SetSelectedIndex(0);
            return;
        }

        btn.icon = UIManager.Singleton.GetItemUrl("Skin", bean.icon);

        // 	未解锁(UI_UnlockMotion）|已解锁(UI_Unlock） | 已使用(UI_UsedMotion）

        // 是否已解锁当前选项
        bool isUnlock = GameData.Singleton.IsUnlockMotion(itemId);

        if (curUseId == itemId && isUnlock)
        {
            ctr.SetSelectedIndex(3);
        }
        else
        {
            ctr.SetSelectedIndex(isUnlock ? 2 : 1);
        }
    }

    /// <summary>
    /// Finds the on-screen child for an item index and redraws it only if one is returned. The full
    /// list refresh in onClickItem still redraws every visible row afterwards.
    /// </summary>
    public void RefreshWeaponItem(int index)
    {
        GObject itemObj = uis.itemList.GetChildAt(uis.itemList.ItemIndexToChildIndex(index));

        if (itemObj != null)
        {
            RefreshWeaponItem(index, itemObj.asButton);
        }
    }
    public void RefreshSkinItem(int index)
    {
        GObject itemObj = uis.itemList.GetChildAt(uis.itemList.ItemIndexToChildIndex(index));

        if (itemObj != null)
        {
            RefreshSkinItem(index, itemObj.asButton);
        }
    }
    public void RefreshMotionItem(int index)
    {
        GObject itemObj = uis.itemList.GetChildAt(uis.itemList.ItemIndexToChildIndex(index));

        if (itemObj != null)
        {
            RefreshMotionItem(index, itemObj.asButton);
        }
    }

    /// <summary>
    /// 窗体显示
    /// </summary>
    protected override void OnShown()
    {
        // Each show rebuilds the window on the weapon page and hides the spin button and skill
        // bar. OnHide and OnClose show them again.
        RefreshWeaponUI();

        StarkUI.instance.CloseSpinButton();
        StarkUI.instance.HideSkillBar();
    }

    protected override void OnHide()
    {
        StarkUI.instance.ShowSpinButton();
        StarkUI.instance.ShowSkillBar();
    }

    protected override void OnClose()
    {
        StarkUI.instance.ShowSpinButton();
        StarkUI.instance.ShowSkillBar();
    }

    /// <summary>
    /// Setting -1 first keeps the simulated weapon-tab click from being skipped. RefreshUI then
    /// runs the item click again and updates the gold text.
    /// </summary>
    public void RefreshWeaponUI()
    {
        PushGameCtr.Singleton.isPause = true;
        
        curPageIndex = -1;
        uis.weaponBtn.onClick.Call();
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Passing null is fine because onClickItem ignores its argument.
        onClickItem(null);
        RefreshGold();

        uis.itemList.RefreshVirtualList();
    }

    /// <summary>
    /// Nothing equipped (id below 1) selects the first row; otherwise the row is the id minus 1, so
    /// stored id 3 selects row 2. The unlock button is hidden because weapons are not bought with
    /// coins on this page.
    /// </summary>
    public void ShowWeaponView()
    {
        curUseId = GameData.Singleton.GetValue(GameDataID.WeaponUnlock, 0);
        curSelectId = curUseId;
        uis.itemList.numItems = Data.Containers.GameDataManager.Instance.t_weaponContainer.getList().Count;
        uis.unlockBtn.visible = false;
        if (curSelectId < 1)
        {
            uis.itemList.selectedIndex = 0;
        }
        else
        {
            uis.itemList.selectedIndex = curSelectId - 1;
        }
    }
    /// <summary>
    /// Skins use the same selection rule. OnClickSkinItem sets unlock button visibility afterwards.
    /// </summary>
    public void ShowSkinView()
    {
        curUseId = GameData.Singleton.GetValue(GameDataID.Skin, 0);
        curSelectId = curUseId;
        uis.itemList.numItems = Data.Containers.GameDataManager.Instance.t_skinContainer.getList().Count;
        if (curSelectId < 1)
        {
            uis.itemList.selectedIndex = 0;
        }
        else
        {
            uis.itemList.selectedIndex = curSelectId - 1;
        }
    }
    public void ShowMotionView()
    {
        curUseId = GameData.Singleton.GetValue(GameDataID.Motion, 0);
        curSelectId = curUseId;
        uis.itemList.numItems = Data.Containers.GameDataManager.Instance.t_motionContainer.getList().Count;
        if (curSelectId < 1)
        {
            uis.itemList.selectedIndex = 0;
        }
        else
        {
            uis.itemList.selectedIndex = curSelectId - 1;
        }
    }

    /// <summary>
    /// Only refreshes the gold text.
    /// </summary>
    public void BuySkin()
    {
        RefreshGold();
    }

    public void RefreshGold()
    {
        uis.goldBtn.text = GameData.Singleton.GetValue(GameDataID.Gold, 0).ToString();
    }

    /// <summary>
    /// Messages sent to this window are ignored.
    /// </summary>
    public override void HandleMessage(int msgId, object para)
    {
        
    }
}
