/*
 * Caches three children of a home button component, found by name in the constructor:
 * progressImage and coinImage as images and coinToAddTxt as a text field. An empty InitLanguage
 * runs afterwards.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BtnHomeByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
internal class UIExport_BtnHomeByName
{
    public GImage  progressImage;
    public GTextField  coinToAddTxt;
    public GImage  coinImage;
    public GComponent root;

    public UIExport_BtnHomeByName(GComponent ui)
    {
        this.root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        coinToAddTxt = ui.GetChild("coinToAddTxt").asTextField;
        coinImage = ui.GetChild("coinImage").asImage;

        this.InitLanguage(ui);
    }

    public void InitLanguage(GComponent ui)
    {
    }
}
