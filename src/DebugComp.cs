/*
 * Drives a debug panel. Init binds the OK button and fills a pooled list with one row per cheat
 * label. Pressing OK walks every row, applies each non-empty input according to its label, then
 * hides the panel. Rows are matched by their title text, so the labels added in InitList must
 * equal the case labels in HandleItem exactly. Show(true) rebuilds the list, which also clears
 * earlier inputs.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class DebugComp
{
    public UIExport_DevCompByName uis;

    public void Init(UIExport_DevCompByName uis)
    {
        this.uis = uis;
        // Set replaces any earlier click handler, so calling Init again does not stack callbacks.
        uis.okBtn.onClick.Set(OnOkBtn);
        InitList();
    }

    public void InitList()
    {
        // Return existing rows to the pool first, so rebuilding does not add duplicate rows.
        uis.itemList.RemoveChildrenToPool();
        List<string> listTxt = new List<string>();
        listTxt.Add("关卡");
        listTxt.Add("加金币");
        listTxt.Add("加绿币");
        listTxt.Add("武器解锁");
        listTxt.Add("slot中奖:0,1,2,3,4");
        listTxt.Add("slot奖池数量");
        foreach (var txt in listTxt)
        {
            // One pooled row per label. The rows are read back by index below, so row i holds
            // label i.
            GObject go = uis.itemList.AddItemFromPool();
        }

        
        for (int i = 0; i < listTxt.Count; i++)
        {
            UIExport_DebugItemByName item = new UIExport_DebugItemByName(uis.itemList.GetChildAt(i).asCom);
            string txt = listTxt[i];
            item.titleTxt.text = txt;
            // Inputs start empty, and HandleItem skips empty rows, so untouched rows change
            // nothing.
            item.valueInTxt.text = string.Empty;
        }
    }

    public void OnOkBtn()
    {

        for (int i = 0; i < uis.itemList.numChildren; i++)
        {
            UIExport_DebugItemByName item = new UIExport_DebugItemByName(uis.itemList.GetChildAt(i).asCom);
            HandleItem(item);
        }
        this.Hide();
    }

    public void HandleItem(UIExport_DebugItemByName item)
    {
        // An empty input means the row was left blank and is ignored.
        if (item == null || string.IsNullOrEmpty(item.valueInTxt.text)) { return; }
        int startLv = 0;
        switch (item.titleTxt.text)
        {
            case "加金币":
                int goldValue = 0;
                // TryParse leaves 0 on input that is not a number, so "abc" adds 0 gold.
                int.TryParse(item.valueInTxt.text, out goldValue);
                GameData.Singleton.AddGold(goldValue);
                break;
            case "加绿币":
                int greenValue = 0;
                int.TryParse(item.valueInTxt.text, out greenValue);
                GameData.Singleton.greenCoin += greenValue;
                break;
            case "关卡":

                int.TryParse(item.valueInTxt.text, out startLv);
                // The level id is written directly, with no range check here.
                PushGameCtr.Singleton.curLevelId = startLv;
                break;
            case "武器解锁":
                int unlockAll = 0;
                int.TryParse(item.valueInTxt.text, out unlockAll);
                // Only the value 1 unlocks weapons; any other number does nothing.
                if (unlockAll == 1)
                {
                    GameData.Singleton.UnlockAllWeapon();
                }
                break;
            case "slot中奖:0,1,2,3,4":
                int reward = 0;
                int.TryParse(item.valueInTxt.text, out reward);
                // Stored on the DebugTool singleton, whose testRewardId defaults to -1.
                DebugTool.Singleton.testRewardId = reward;
                break;
            case "slot奖池数量":
                // Reuses startLv as a scratch variable for the pool amount.
                int.TryParse(item.valueInTxt.text, out startLv);
                GameData.Singleton.freeSpinCoinPool = startLv;
                Debug.LogError("sdzhi:" + startLv);
                break;
            default:
                break;
        }
    }

    public void Show(bool isShow = true)
    {
        if (uis != null)
        {
            uis.root.visible = isShow;
        }
        if (isShow)
        {
            InitList();
        }
    }

    public void Hide()
    {
        Show(false);
    }
}
