/*
 * Keeps the given component as root; no children are resolved.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SlotLineByName
{

    public GComponent root;

    public UIExport_SlotLineByName(GComponent ui)
    {
        root = ui;
    }
}
