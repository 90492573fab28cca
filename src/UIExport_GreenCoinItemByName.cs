/*
 * Keeps a reference to its component as root and resolves no children.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_GreenCoinItemByName
{

    public GComponent root;

    public UIExport_GreenCoinItemByName(GComponent ui)
    {
        root = ui;
    }
}
