/*
 * Binds a tip component's Txt field, its "showTip" controller and its "autoHideTransition"
 * transition; GetTransition returns null if no transition has that name.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_TipTxtByName
{
    public GTextField Txt;
    public Controller showTipCtr;
    public Transition autoHideTransition;

    public GComponent root;

    public UIExport_TipTxtByName(GComponent ui)
    {
        root = ui;
        Txt = ui.GetChild("Txt").asTextField;
        showTipCtr = ui.GetController("showTip");
        autoHideTransition = ui.GetTransition("autoHideTransition");
    }
}
