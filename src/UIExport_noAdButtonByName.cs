/*
 * Fetches the "button" controller into buttonCtr, then calls InitLanguage with the component after
 * root and that controller are set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_noAdButtonByName
{

    public Controller buttonCtr;

	public GComponent root;

	public UIExport_noAdButtonByName(GComponent ui)
	{
		root = ui;
        buttonCtr = ui.GetController("button");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
