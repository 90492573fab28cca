/*
 * Gives typed access to one fruit slot's iconLoader and its "select" controller, both looked up
 * once in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_FruitItemByName
{
    public GLoader iconLoader;
    public Controller selectCtr;

    public GComponent root;

    public UIExport_FruitItemByName(GComponent ui)
    {
        root = ui;
        iconLoader = ui.GetChild("iconLoader").asLoader;
        selectCtr = ui.GetController("select");
    }
}
