/*
 * Reads the "button" controller into buttonCtr after storing root, and then hands the component to
 * InitLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_tutBtnByName
{

    public Controller buttonCtr;

	public GComponent root;

	public UIExport_tutBtnByName(GComponent ui)
	{
		root = ui;
        buttonCtr = ui.GetController("button");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
