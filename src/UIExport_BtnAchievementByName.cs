/*
 * Looks up the progressImage and coinImage children of a component once, at construction, and
 * keeps them typed as images along with the root. The InitLanguage it then calls is empty.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BtnAchievementByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
internal class UIExport_BtnAchievementByName
{
    public GImage  progressImage;
    public GImage  coinImage;
    public GComponent root;

    public UIExport_BtnAchievementByName(GComponent ui)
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
