/*
 * Holds only its component as root; the main sub-view uses it for dragTip.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_jiaochengByName
{

    public GComponent root;

    public UIExport_jiaochengByName(GComponent ui)
    {
        root = ui;
    }
}
