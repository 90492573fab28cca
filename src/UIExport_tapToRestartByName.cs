/*
 * Stores its component as root before calling InitLanguage with that same component.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_tapToRestartByName
{

	public GComponent root;

	public UIExport_tapToRestartByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
