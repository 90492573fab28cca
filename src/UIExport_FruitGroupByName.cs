/*
 * Wraps a FairyGUI component that holds sixteen child components named item0 through item15, and
 * builds a UIExport_FruitItemByName for each one so callers reach every slot's loader and
 * controller through typed fields. The constructor does every lookup once, in field order. Nothing
 * re-reads the tree afterward, so the fields keep pointing at the children that existed at
 * construction.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_FruitGroupByName
{
    /// <summary>
    /// Fields item0 to item15 map one-to-one onto child names and there is no array, so looping
    /// over slots means listing each field.
    /// </summary>
    public UIExport_FruitItemByName item0;
    public UIExport_FruitItemByName item1;
    public UIExport_FruitItemByName item2;
    public UIExport_FruitItemByName item3;
    public UIExport_FruitItemByName item4;
    public UIExport_FruitItemByName item5;
    public UIExport_FruitItemByName item6;
    public UIExport_FruitItemByName item7;
    public UIExport_FruitItemByName item8;
    public UIExport_FruitItemByName item9;
    public UIExport_FruitItemByName item10;
    public UIExport_FruitItemByName item11;
    public UIExport_FruitItemByName item12;
    public UIExport_FruitItemByName item13;
    public UIExport_FruitItemByName item14;
    public UIExport_FruitItemByName item15;

    public GComponent root;

    public UIExport_FruitGroupByName(GComponent ui)
    {
        root = ui;
        // If a named child is missing, GetChild gives null and the chained .asCom throws here,
        // which aborts building the whole group.
        item0 = new UIExport_FruitItemByName(ui.GetChild("item0").asCom);
        item1 = new UIExport_FruitItemByName(ui.GetChild("item1").asCom);
        item2 = new UIExport_FruitItemByName(ui.GetChild("item2").asCom);
        item3 = new UIExport_FruitItemByName(ui.GetChild("item3").asCom);
        item4 = new UIExport_FruitItemByName(ui.GetChild("item4").asCom);
        item5 = new UIExport_FruitItemByName(ui.GetChild("item5").asCom);
        item6 = new UIExport_FruitItemByName(ui.GetChild("item6").asCom);
        item7 = new UIExport_FruitItemByName(ui.GetChild("item7").asCom);
        item8 = new UIExport_FruitItemByName(ui.GetChild("item8").asCom);
        item9 = new UIExport_FruitItemByName(ui.GetChild("item9").asCom);
        item10 = new UIExport_FruitItemByName(ui.GetChild("item10").asCom);
        item11 = new UIExport_FruitItemByName(ui.GetChild("item11").asCom);
        item12 = new UIExport_FruitItemByName(ui.GetChild("item12").asCom);
        item13 = new UIExport_FruitItemByName(ui.GetChild("item13").asCom);
        item14 = new UIExport_FruitItemByName(ui.GetChild("item14").asCom);
        item15 = new UIExport_FruitItemByName(ui.GetChild("item15").asCom);
    }
}
