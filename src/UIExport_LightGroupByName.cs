/*
 * Wraps a component of twenty light children, each as a UIExport_LightItemByName so that its
 * "select" controller is reachable through a typed field. Sixteen come from item0 to item15 and
 * four from item_5, item_10, item_15 and item_19. All are resolved in the constructor in
 * declaration order.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_LightGroupByName
{
    public UIExport_LightItemByName item0;
    public UIExport_LightItemByName item1;
    public UIExport_LightItemByName item2;
    public UIExport_LightItemByName item3;
    public UIExport_LightItemByName item4;
    public UIExport_LightItemByName item5;
    public UIExport_LightItemByName item6;
    public UIExport_LightItemByName item7;
    public UIExport_LightItemByName item8;
    public UIExport_LightItemByName item9;
    public UIExport_LightItemByName item10;
    public UIExport_LightItemByName item11;
    public UIExport_LightItemByName item12;
    public UIExport_LightItemByName item13;
    public UIExport_LightItemByName item14;
    public UIExport_LightItemByName item15;
    /// <summary>
    /// The underscore names are separate children from item5, item10 and item15; mixing them up
    /// binds a different light.
    /// </summary>
    public UIExport_LightItemByName item_5;
    public UIExport_LightItemByName item_10;
    public UIExport_LightItemByName item_15;
    public UIExport_LightItemByName item_19;

    public GComponent root;

    public UIExport_LightGroupByName(GComponent ui)
    {
        root = ui;
        // A missing child makes the chained .asCom throw. A child that is not a component yields
        // null, and the UIExport_LightItemByName constructor then throws when it calls
        // GetController on it.
        item0 = new UIExport_LightItemByName(ui.GetChild("item0").asCom);
        item1 = new UIExport_LightItemByName(ui.GetChild("item1").asCom);
        item2 = new UIExport_LightItemByName(ui.GetChild("item2").asCom);
        item3 = new UIExport_LightItemByName(ui.GetChild("item3").asCom);
        item4 = new UIExport_LightItemByName(ui.GetChild("item4").asCom);
        item5 = new UIExport_LightItemByName(ui.GetChild("item5").asCom);
        item6 = new UIExport_LightItemByName(ui.GetChild("item6").asCom);
        item7 = new UIExport_LightItemByName(ui.GetChild("item7").asCom);
        item8 = new UIExport_LightItemByName(ui.GetChild("item8").asCom);
        item9 = new UIExport_LightItemByName(ui.GetChild("item9").asCom);
        item10 = new UIExport_LightItemByName(ui.GetChild("item10").asCom);
        item11 = new UIExport_LightItemByName(ui.GetChild("item11").asCom);
        item12 = new UIExport_LightItemByName(ui.GetChild("item12").asCom);
        item13 = new UIExport_LightItemByName(ui.GetChild("item13").asCom);
        item14 = new UIExport_LightItemByName(ui.GetChild("item14").asCom);
        item15 = new UIExport_LightItemByName(ui.GetChild("item15").asCom);
        // Lookup is by exact name, so renaming a child in the package without updating this string
        // breaks construction.
        item_5 = new UIExport_LightItemByName(ui.GetChild("item_5").asCom);
        item_10 = new UIExport_LightItemByName(ui.GetChild("item_10").asCom);
        item_15 = new UIExport_LightItemByName(ui.GetChild("item_15").asCom);
        item_19 = new UIExport_LightItemByName(ui.GetChild("item_19").asCom);
    }
}
