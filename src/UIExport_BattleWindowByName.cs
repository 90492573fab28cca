/*
 * Binds the in-battle window's FairyGUI children to typed fields in one constructor pass, keeping
 * the given component as root. It covers score and level text fields, an image, a level progress
 * bar and a slider. It reads no controllers.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BattleWindowByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_BattleWindowByName
{
    public GTextField  greateTxt;
    public GTextField  leftGreatTxt;
    public GTextField  curLevelTxt;
    public GTextField  hitGlassTxt;
    public GTextField  curScoreTxt;
    public GTextField  zsTxt;
    public GImage  normalSpeedImage;
    public GProgressBar  curLevelProgress;
    public GSlider RocketSlider;
    public GComponent root;

    /// <summary>
    /// Same name-based binding; it has no InitLanguage call, unlike the common buttons.
    /// </summary>
    public UIExport_BattleWindowByName(GComponent ui)
    {
        this.root = ui;
        greateTxt = ui.GetChild("greateTxt").asTextField;
        leftGreatTxt = ui.GetChild("leftGreatTxt").asTextField;
        curLevelTxt = ui.GetChild("curLevelTxt").asTextField;
        hitGlassTxt = ui.GetChild("hitGlassTxt").asTextField;
        curScoreTxt = ui.GetChild("curScoreTxt").asTextField;
        zsTxt = ui.GetChild("zsTxt").asTextField;
        normalSpeedImage = ui.GetChild("normalSpeedImage").asImage;
        curLevelProgress = ui.GetChild("curLevelProgress").asProgress;
        // RocketSlider keeps its child's capitalised name as the field name.
        RocketSlider = ui.GetChild("RocketSlider").asSlider;
    }
}
