/*
 * Binds progressImage and KeyMultiTxt by exact child name, then calls InitLanguage with the same
 * component once root and both fields are set.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_WatchAdForKeyByName
{

    public GImage progressImage;
    public GTextField KeyMultiTxt;

	public GComponent root;

	public UIExport_WatchAdForKeyByName(GComponent ui)
	{
		root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        KeyMultiTxt = ui.GetChild("KeyMultiTxt").asTextField;
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
