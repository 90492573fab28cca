/*
 * Fetches the grip's "rocket" controller into rocketCtr, then calls InitLanguage with the
 * component after that field is set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_Slider1_gripByName
{
    public Controller rocketCtr;

	public GComponent root;

	public UIExport_Slider1_gripByName(GComponent ui)
	{
		root = ui;
        rocketCtr = ui.GetController("rocket");
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
