/*
 * Binds a window component's children to typed fields, recursing into fruitGroup and lightGroup so
 * that their items are resolved in the same pass.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_FruitWindowByName
{
    public UIExport_FruitGroupByName fruitGroup;
    public GButton Btn;
    public GButton spinBtn;
    public GButton adBtn;
    public GGraph iconGraph;
    public UIExport_LightGroupByName lightGroup;
    public GLoader iconLoader;
    public Controller showModelCtr;

    public GComponent root;

    public UIExport_FruitWindowByName(GComponent ui)
    {
        root = ui;
        fruitGroup = new UIExport_FruitGroupByName(ui.GetChild("fruitGroup").asCom);
        Btn = ui.GetChild("Btn").asButton;
        spinBtn = ui.GetChild("spinBtn").asButton;
        adBtn = ui.GetChild("adBtn").asButton;
        iconGraph = ui.GetChild("iconGraph").asGraph;
        lightGroup = new UIExport_LightGroupByName(ui.GetChild("lightGroup").asCom);
        iconLoader = ui.GetChild("iconLoader").asLoader;
        // GetController yields null instead of throwing when no "showModel" controller exists, so
        // this field can be null without failing construction.
        showModelCtr = ui.GetController("showModel");
    }
}
