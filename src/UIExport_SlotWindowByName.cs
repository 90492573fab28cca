/*
 * Builds the slot window from two nested wrappers, slotScroll and info, which resolve their own
 * children, and from the "showInfo" controller, stored as showInfoCtr.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SlotWindowByName
{
    public UIExport_SlotScrollByName slotScroll;
    public UIExport_infoCompByName info;
    public Controller showInfoCtr;

    public GComponent root;

    public UIExport_SlotWindowByName(GComponent ui)
    {
        root = ui;
        slotScroll = new UIExport_SlotScrollByName(ui.GetChild("slotScroll").asCom);
        info = new UIExport_infoCompByName(ui.GetChild("info").asCom);
        showInfoCtr = ui.GetController("showInfo");
    }
}
