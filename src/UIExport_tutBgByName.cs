/*
 * Binds the component's "button" controller as buttonCtr, then calls InitLanguage once root and
 * that field are set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_tutBgByName
{

    public Controller buttonCtr;

	public GComponent root;

	public UIExport_tutBgByName(GComponent ui)
	{
		root = ui;
        buttonCtr = ui.GetController("button");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
