/*
 * Binds vibrateBtn, audioBtn and the "button" controller, then calls InitLanguage with the same
 * component after every field is set, so the wrapper is fully bound when it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_SetttingButtonByName
{
    public GButton vibrateBtn;
    public GButton audioBtn;
    public Controller buttonCtr;

    public GComponent root;

    public UIExport_SetttingButtonByName(GComponent ui)
    {
        root = ui;
        vibrateBtn = ui.GetChild("vibrateBtn").asButton;
        audioBtn = ui.GetChild("audioBtn").asButton;
        buttonCtr = ui.GetController("button");
        InitLanguage(ui);
    }

	public void InitLanguage(GComponent ui){
		
	}

}
