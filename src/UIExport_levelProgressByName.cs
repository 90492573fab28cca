/*
 * Stores the given component as root, then passes the same component to InitLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_levelProgressByName
{

	public GComponent root;

	public UIExport_levelProgressByName(GComponent ui)
	{
		root = ui;
		InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
