/*
 * Binds the skin window's buttons, two lists, unlock text and three controllers to typed fields in
 * a single constructor pass.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SkinWindowByName
{
    public GButton closeBtn;
    public GButton goldBtn;
    public GList menuList;
    public GList itemList;
    public GButton weaponBtn;
    public GButton skinBtn;
    public GButton motionBtn;
    public GButton unlockBtn;
    public GButton adBtn;
    public GTextField unlockTxt;
    public Controller menuBtnCtr;
    public Controller showADCtr;
    public Controller goldRedCtr;

    public GComponent root;

    public UIExport_SkinWindowByName(GComponent ui)
    {
        root = ui;
        closeBtn = ui.GetChild("closeBtn").asButton;
        goldBtn = ui.GetChild("goldBtn").asButton;
        // menuList and itemList are held as plain GList references. Their items are not wrapped
        // here, so item components must be fetched from the lists directly.
        menuList = ui.GetChild("menuList").asList;
        itemList = ui.GetChild("itemList").asList;
        weaponBtn = ui.GetChild("weaponBtn").asButton;
        skinBtn = ui.GetChild("skinBtn").asButton;
        motionBtn = ui.GetChild("motionBtn").asButton;
        unlockBtn = ui.GetChild("unlockBtn").asButton;
        adBtn = ui.GetChild("adBtn").asButton;
        unlockTxt = ui.GetChild("unlockTxt").asTextField;
        // menuBtnCtr, showADCtr and goldRedCtr map to the controllers "menuBtn", "showAD" and
        // "goldRed"; GetController returns null for any that is missing.
        menuBtnCtr = ui.GetController("menuBtn");
        showADCtr = ui.GetController("showAD");
        goldRedCtr = ui.GetController("goldRed");
    }
}
