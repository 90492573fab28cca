/*
 * Carries only the given component as root and reads no children or controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_NoneComponentByName
{

    public GComponent root;

    public UIExport_NoneComponentByName(GComponent ui)
    {
        root = ui;
    }
}
