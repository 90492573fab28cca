/*
 * Keeps an info component and its closeBtn button; the slot window builds this wrapper from its
 * "info" child.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_infoCompByName
{
    public GButton closeBtn;

    public GComponent root;

    public UIExport_infoCompByName(GComponent ui)
    {
        root = ui;
        closeBtn = ui.GetChild("closeBtn").asButton;
    }
}
