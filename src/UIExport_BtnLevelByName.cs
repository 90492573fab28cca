/*
 * Binds a level button's progressImage and coinImage children and its "state" controller. Unlike
 * the similar wrappers, it is public and calls no InitLanguage.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BtnLevelByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_BtnLevelByName
{
    public GImage  progressImage;
    public GImage  coinImage;
    public Controller stateCtr;
    public GComponent root;

    public UIExport_BtnLevelByName(GComponent ui)
    {
        this.root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        coinImage = ui.GetChild("coinImage").asImage;
        stateCtr  = ui.GetController("state");
    }
}
