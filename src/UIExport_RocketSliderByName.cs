/*
 * Stores the given component as root, then passes that same component to InitLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_RocketSliderByName
{

	public GComponent root;

	public UIExport_RocketSliderByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
