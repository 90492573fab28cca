/*
 * Builds the main window's typed view in one constructor pass. It creates nested wrappers for
 * main, subLevel, combo, joystick, debugComp and buffComp, and each of these resolves its own
 * children. Buttons, buffList and five controllers are read directly.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_MainWindowByName
{
    public UIExport_MainSubViewByName main;
    public UIExport_SubLevelByName subLevel;
    public GButton homeBtn;
    public UIExport_ComboByName combo;
    public UIExport_JoystickByName joystick;
    public GButton goldBtn;
    public UIExport_DevCompByName debugComp;
    public GButton greenCoin2Btn;
    public GButton greenCoin1Btn;
    public GButton greenCoin3Btn;
    public UIExport_BuffCompByName buffComp;
    public GList buffList;
    public Controller pageCtrCtr;
    public Controller comboxCtrCtr;
    public Controller slotBtnCtr;
    public Controller isShowSlotBtnCtr;
    public Controller showBuffCtr;

    public GComponent root;

    public UIExport_MainWindowByName(GComponent ui)
    {
        root = ui;
        // Nested wrappers run their own lookups inside this constructor, so a missing child deep
        // inside main or subLevel aborts building the whole window.
        main = new UIExport_MainSubViewByName(ui.GetChild("main").asCom);
        subLevel = new UIExport_SubLevelByName(ui.GetChild("subLevel").asCom);
        homeBtn = ui.GetChild("homeBtn").asButton;
        combo = new UIExport_ComboByName(ui.GetChild("combo").asCom);
        joystick = new UIExport_JoystickByName(ui.GetChild("joystick").asCom);
        goldBtn = ui.GetChild("goldBtn").asButton;
        debugComp = new UIExport_DevCompByName(ui.GetChild("debugComp").asCom);
        // The greenCoin buttons are looked up in the order 2, 1, 3, as they are declared; the
        // order has no effect on the result.
        greenCoin2Btn = ui.GetChild("greenCoin2Btn").asButton;
        greenCoin1Btn = ui.GetChild("greenCoin1Btn").asButton;
        greenCoin3Btn = ui.GetChild("greenCoin3Btn").asButton;
        buffComp = new UIExport_BuffCompByName(ui.GetChild("buffComp").asCom);
        buffList = ui.GetChild("buffList").asList;
        // Controller fields append "Ctr" to the controller name, which is why "pageCtr" becomes
        // pageCtrCtr and "comboxCtr" becomes comboxCtrCtr.
        pageCtrCtr = ui.GetController("pageCtr");
        comboxCtrCtr = ui.GetController("comboxCtr");
        slotBtnCtr = ui.GetController("slotBtn");
        isShowSlotBtnCtr = ui.GetController("isShowSlotBtn");
        showBuffCtr = ui.GetController("showBuff");
    }
}
