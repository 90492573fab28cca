/*
 * Binds one slot cell's two loaders, iconLoader and eftLoader, its numTxt text field and its
 * "test" controller, all resolved by name in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SlotItemByName
{
    public GLoader iconLoader;
    public GLoader eftLoader;
    public GTextField numTxt;
    public Controller testCtr;

    public GComponent root;

    public UIExport_SlotItemByName(GComponent ui)
    {
        root = ui;
        iconLoader = ui.GetChild("iconLoader").asLoader;
        eftLoader = ui.GetChild("eftLoader").asLoader;
        numTxt = ui.GetChild("numTxt").asTextField;
        testCtr = ui.GetController("test");
    }
}
