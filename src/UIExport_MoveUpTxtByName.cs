/*
 * Exposes a component's Txt text field and its "button" controller, both fetched once by name in
 * the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_MoveUpTxtByName
{
    public GTextField Txt;
    public Controller buttonCtr;

    public GComponent root;

    public UIExport_MoveUpTxtByName(GComponent ui)
    {
        root = ui;
        Txt = ui.GetChild("Txt").asTextField;
        buttonCtr = ui.GetController("button");
    }
}
