/*
 * Keeps the given component as root, then calls InitLanguage with that same component.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_weaponProgressByName
{

	public GComponent root;

	public UIExport_weaponProgressByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
