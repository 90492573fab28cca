/*
 * Reads the "vibrate" controller into vibrateCtr, then calls InitLanguage with the component once
 * root and that field are set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_VibrateBtnByName
{

    public Controller vibrateCtr;

	public GComponent root;

	public UIExport_VibrateBtnByName(GComponent ui)
	{
		root = ui;
        vibrateCtr = ui.GetController("vibrate");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
