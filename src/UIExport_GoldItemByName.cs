/*
 * Holds only the root component; no children or controllers are looked up.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_GoldItemByName
{

    public GComponent root;

    public UIExport_GoldItemByName(GComponent ui)
    {
        root = ui;
    }
}
