/*
 * Exposes a column component's columnList list and its "c1" controller, stored as c1Ctr, both read
 * once by name.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SlotColumnByName
{
    public GList columnList;
    public Controller c1Ctr;

    public GComponent root;

    public UIExport_SlotColumnByName(GComponent ui)
    {
        root = ui;
        columnList = ui.GetChild("columnList").asList;
        c1Ctr = ui.GetController("c1");
    }
}
