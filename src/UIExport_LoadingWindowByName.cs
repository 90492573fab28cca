/*
 * Binds the loading window's loadingProgress child through UIExport_RoleProgressBarByName, which
 * in turn resolves that bar's titleTxt field.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_LoadingWindowByName
{
    public UIExport_RoleProgressBarByName loadingProgress;

    public GComponent root;

    public UIExport_LoadingWindowByName(GComponent ui)
    {
        root = ui;
        loadingProgress = new UIExport_RoleProgressBarByName(ui.GetChild("loadingProgress").asCom);
    }
}
