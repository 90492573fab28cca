/*
 * Wraps one light child and fetches its "select" controller, which is null if the component
 * defines none.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_LightItemByName
{
    public Controller selectCtr;

    public GComponent root;

    public UIExport_LightItemByName(GComponent ui)
    {
        root = ui;
        selectCtr = ui.GetController("select");
    }
}
