/*
 * Stores the given component as root and then hands the same component to InitLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_SuperSpeedProgressByName
{

	public GComponent root;

	public UIExport_SuperSpeedProgressByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
