/*
 * Binds progressImage, coinToAddTxt and coinImage by exact child name, then calls InitLanguage
 * with the same component. A child of the wrong type leaves its field null, while a missing name
 * throws at the chained cast.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Common;

internal class UIExport_watchAdForCoinByName
{

    public GImage progressImage;
    public GTextField coinToAddTxt;
    public GImage coinImage;

	public GComponent root;

	public UIExport_watchAdForCoinByName(GComponent ui)
	{
		root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        coinToAddTxt = ui.GetChild("coinToAddTxt").asTextField;
        coinImage = ui.GetChild("coinImage").asImage;
        InitLanguage(ui);
	}

	public void InitLanguage(GComponent ui){
		
	}

}
