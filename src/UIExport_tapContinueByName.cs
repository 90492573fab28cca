/*
 * Keeps the given component as root and then passes it to InitLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_tapContinueByName
{

	public GComponent root;

	public UIExport_tapContinueByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
