/*
 * Stores root and fetches the "button" controller into buttonCtr, which may be null, then calls
 * InitLanguage with the component.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_tutorialBtnByName
{

    public Controller buttonCtr;

	public GComponent root;

	public UIExport_tutorialBtnByName(GComponent ui)
	{
		root = ui;
        buttonCtr = ui.GetController("button");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
