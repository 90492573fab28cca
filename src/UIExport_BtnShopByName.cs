/*
 * Resolves the progressImage and coinImage children of a shop button component by name when it is
 * built and keeps them with the root. The InitLanguage it then calls is empty.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BtnShopByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
internal class UIExport_BtnShopByName
{
    public GImage  progressImage;
    public GImage  coinImage;
    public GComponent root;

    public UIExport_BtnShopByName(GComponent ui)
    {
        this.root = ui;
        progressImage = ui.GetChild("progressImage").asImage;
        coinImage = ui.GetChild("coinImage").asImage;

        this.InitLanguage(ui);
    }

    public void InitLanguage(GComponent ui)
    {
    }
}
