/*
 * Resolves the main sub-view's loader, buttons and start text into typed fields, and wraps dragTip
 * in UIExport_jiaochengByName, which keeps only its root.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_MainSubViewByName
{
    public GLoader touchBeginLoader;
    public GButton noadBtn;
    public GButton settingBtn;
    public UIExport_jiaochengByName dragTip;
    public GTextField startTxt;
    public GButton replayBtn;
    public GButton achievementBtn;
    public GButton shopBtn;
    public GButton fruitAdBtn;
    public GButton moregameBtn;

    public GComponent root;

    public UIExport_MainSubViewByName(GComponent ui)
    {
        root = ui;
        touchBeginLoader = ui.GetChild("touchBeginLoader").asLoader;
        noadBtn = ui.GetChild("noadBtn").asButton;
        settingBtn = ui.GetChild("settingBtn").asButton;
        // dragTip is wrapped rather than cast, so its component is reached as dragTip.root. A
        // child that is not a component leaves this wrapper's root null without throwing.
        dragTip = new UIExport_jiaochengByName(ui.GetChild("dragTip").asCom);
        startTxt = ui.GetChild("startTxt").asTextField;
        replayBtn = ui.GetChild("replayBtn").asButton;
        achievementBtn = ui.GetChild("achievementBtn").asButton;
        shopBtn = ui.GetChild("shopBtn").asButton;
        fruitAdBtn = ui.GetChild("fruitAdBtn").asButton;
        moregameBtn = ui.GetChild("moregameBtn").asButton;
    }
}
