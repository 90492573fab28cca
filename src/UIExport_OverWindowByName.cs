/*
 * Binds the goldBtn and greenCoin1Btn buttons of a window component; a child of another type
 * leaves its field null.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_OverWindowByName
{
    public GButton goldBtn;
    public GButton greenCoin1Btn;

    public GComponent root;

    public UIExport_OverWindowByName(GComponent ui)
    {
        root = ui;
        goldBtn = ui.GetChild("goldBtn").asButton;
        greenCoin1Btn = ui.GetChild("greenCoin1Btn").asButton;
    }
}
