/*
 * Binds the progressImage child as a GImage, then calls InitLanguage with the same component after
 * root and that image are set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_WatchAdForContinueByName
{

    public GImage progressImage;

	public GComponent root;

	public UIExport_WatchAdForContinueByName(GComponent ui)
	{
		root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
