/*
 * Binds five level buttons, level1Btn to level5Btn, plus two text fields and the "state"
 * controller of a sub-level component, all in one constructor pass.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SubLevelByName
{
    public GButton level1Btn;
    public GButton level2Btn;
    public GButton level3Btn;
    public GButton level4Btn;
    public GButton level5Btn;
    public GTextField levelTxt;
    public GTextField maxScoreTxt;
    public Controller stateCtr;

    public GComponent root;

    public UIExport_SubLevelByName(GComponent ui)
    {
        root = ui;
        // The level buttons are separate fields, not a list, so indexing them by level number
        // means mapping each number to its field.
        level1Btn = ui.GetChild("level1Btn").asButton;
        level2Btn = ui.GetChild("level2Btn").asButton;
        level3Btn = ui.GetChild("level3Btn").asButton;
        level4Btn = ui.GetChild("level4Btn").asButton;
        level5Btn = ui.GetChild("level5Btn").asButton;
        levelTxt = ui.GetChild("levelTxt").asTextField;
        maxScoreTxt = ui.GetChild("maxScoreTxt").asTextField;
        stateCtr = ui.GetController("state");
    }
}
