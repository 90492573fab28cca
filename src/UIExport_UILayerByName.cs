/*
 * Wraps nine layer children of a root component, Bottom, MainUI, HUD, HUD1, Popup, Notice, Guide,
 * Loading and God. Each becomes a UIExport_NoneComponentByName that keeps only its component.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_UILayerByName
{
    /// <summary>
    /// Field names match child names exactly, so a layer's component is reached through its field's
    /// root, for example Popup.root.
    /// </summary>
    public UIExport_NoneComponentByName Bottom;
    public UIExport_NoneComponentByName MainUI;
    public UIExport_NoneComponentByName HUD;
    public UIExport_NoneComponentByName HUD1;
    public UIExport_NoneComponentByName Popup;
    public UIExport_NoneComponentByName Notice;
    public UIExport_NoneComponentByName Guide;
    public UIExport_NoneComponentByName Loading;
    public UIExport_NoneComponentByName God;

    public GComponent root;

    public UIExport_UILayerByName(GComponent ui)
    {
        root = ui;
        // A missing layer child throws at .asCom; a child that is not a component leaves that
        // wrapper's root null.
        Bottom = new UIExport_NoneComponentByName(ui.GetChild("Bottom").asCom);
        MainUI = new UIExport_NoneComponentByName(ui.GetChild("MainUI").asCom);
        HUD = new UIExport_NoneComponentByName(ui.GetChild("HUD").asCom);
        HUD1 = new UIExport_NoneComponentByName(ui.GetChild("HUD1").asCom);
        Popup = new UIExport_NoneComponentByName(ui.GetChild("Popup").asCom);
        Notice = new UIExport_NoneComponentByName(ui.GetChild("Notice").asCom);
        Guide = new UIExport_NoneComponentByName(ui.GetChild("Guide").asCom);
        Loading = new UIExport_NoneComponentByName(ui.GetChild("Loading").asCom);
        God = new UIExport_NoneComponentByName(ui.GetChild("God").asCom);
    }
}
