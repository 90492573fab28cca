/*
 * Reads the "button" and "readyStatus" controllers into buttonCtr and readyStatusCtr, then calls
 * InitLanguage; either field is null if that controller is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_skipButtonByName
{

    public Controller buttonCtr;
    public Controller readyStatusCtr;

	public GComponent root;

	public UIExport_skipButtonByName(GComponent ui)
	{
		root = ui;
        buttonCtr = ui.GetController("button");
        readyStatusCtr = ui.GetController("readyStatus");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
