/*
 * Keeps a component and its titleTxt text field; the loading window reaches this wrapper through
 * loadingProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_RoleProgressBarByName
{
    public GTextField titleTxt;

    public GComponent root;

    public UIExport_RoleProgressBarByName(GComponent ui)
    {
        root = ui;
        titleTxt = ui.GetChild("titleTxt").asTextField;
    }
}
