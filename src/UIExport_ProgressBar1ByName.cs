/*
 * Holds a component and its titleTxt text field, which is looked up by name when the wrapper is
 * constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_ProgressBar1ByName
{
    public GTextField titleTxt;

    public GComponent root;

    public UIExport_ProgressBar1ByName(GComponent ui)
    {
        root = ui;
        titleTxt = ui.GetChild("titleTxt").asTextField;
    }
}
