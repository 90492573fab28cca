/*
 * Resolves every named child of a game-end window into typed fields in one constructor pass:
 * buttons, text fields, a progress bar, graphs, images and two controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_GameEndWindowByName
{
    public GButton diamondBtn;
    public GButton moneyBtn;
    public GTextField levelCmpTxt;
    public GProgressBar weaponProgress;
    public GGraph modelGraph;
    public GTextField killTxt;
    public GTextField goldTxt;
    public GTextField comboTxt;
    public GButton nextBtn;
    public GButton goldNextBtn;
    public GButton continueBtn;
    public GButton restartBtn;
    public GTextField levelFailTxt;
    public GGraph effectGraph;
    public GImage comingSoonImage;
    public GImage comingTitleImage;
    public Controller stateCtr;
    public Controller isGoldLevelCtr;

    public GComponent root;

    /// <summary>
    /// Each asX cast returns null on a type mismatch, but a missing name throws at the chained
    /// access, so mismatches surface later as null fields while missing children fail here.
    /// </summary>
    public UIExport_GameEndWindowByName(GComponent ui)
    {
        root = ui;
        diamondBtn = ui.GetChild("diamondBtn").asButton;
        moneyBtn = ui.GetChild("moneyBtn").asButton;
        levelCmpTxt = ui.GetChild("levelCmpTxt").asTextField;
        // asProgress needs the child to be a GProgressBar; any other type leaves weaponProgress
        // null instead of throwing.
        weaponProgress = ui.GetChild("weaponProgress").asProgress;
        modelGraph = ui.GetChild("modelGraph").asGraph;
        killTxt = ui.GetChild("killTxt").asTextField;
        goldTxt = ui.GetChild("goldTxt").asTextField;
        comboTxt = ui.GetChild("comboTxt").asTextField;
        nextBtn = ui.GetChild("nextBtn").asButton;
        goldNextBtn = ui.GetChild("goldNextBtn").asButton;
        continueBtn = ui.GetChild("continueBtn").asButton;
        restartBtn = ui.GetChild("restartBtn").asButton;
        levelFailTxt = ui.GetChild("levelFailTxt").asTextField;
        effectGraph = ui.GetChild("effectGraph").asGraph;
        comingSoonImage = ui.GetChild("comingSoonImage").asImage;
        comingTitleImage = ui.GetChild("comingTitleImage").asImage;
        // stateCtr and isGoldLevelCtr are the controller names "state" and "isGoldLevel" with
        // "Ctr" appended.
        stateCtr = ui.GetController("state");
        isGoldLevelCtr = ui.GetController("isGoldLevel");
    }
}
