/*
 * Binds a battle-end window's FairyGUI children to typed fields once, at construction, so game
 * code reaches each text field, button, image, progress bar and loader through a field instead of
 * a name lookup. The constructor keeps the given component as root and fills every field from the
 * child of the same name, then fetches the result controller. Nothing rebinds later, so a child
 * added or replaced after construction is not seen through these fields.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BattleEndWindowByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_BattleEndWindowByName
{
    /// <summary>
    /// The fields are public and set only in the constructor; callers read and change these views
    /// directly.
    /// </summary>
    public GImage  zuanshiImage;
    public GTextField  zsTxt;
    public GTextField  levelCmpTxt;
    public GTextField  scoreTxt;
    public GTextField  addCoinTxt;
    public GTextField  getKeyTxt;
    public GImage  diamondGetImage;
    public GButton  nextLevelBtn;
    public GButton  watchAdforKeyBtn;
    public GButton  watchCoinAdBtn;
    public GTextField  failScoreTxt;
    public GTextField  bestScoreTxt;
    public GTextField  cmpProcessTxt;
    public GButton  watchAdAliveBtn;
    public GButton  restartBtn;
    public GTextField  failCoinTxt;
    public GImage  failDiamondImage;
    public GProgressBar  curLevelProgress;
    public GButton  level1Btn;
    public GButton  level2Btn;
    public GButton  level3Btn;
    public GTextField  CongratulationsTxt;
    public GLoader diamondLoader;
    public Controller resultCtr;
    /// <summary>
    /// root keeps the bound component, so callers can still reach children or controllers that have
    /// no field here.
    /// </summary>
    public GComponent root;

    /// <summary>
    /// Each child is looked up by name. A missing name throws on the as-cast access, and a wrong
    /// type yields null.
    /// </summary>
    public UIExport_BattleEndWindowByName(GComponent ui)
    {
        this.root = ui;
        // Each string must match the child's name in the view exactly, including case, and each
        // field is named the same way.
        zuanshiImage = ui.GetChild("zuanshiImage").asImage;
        zsTxt = ui.GetChild("zsTxt").asTextField;
        levelCmpTxt = ui.GetChild("levelCmpTxt").asTextField;
        scoreTxt = ui.GetChild("scoreTxt").asTextField;
        addCoinTxt = ui.GetChild("addCoinTxt").asTextField;
        getKeyTxt = ui.GetChild("getKeyTxt").asTextField;
        diamondGetImage = ui.GetChild("diamondGetImage").asImage;
        nextLevelBtn = ui.GetChild("nextLevelBtn").asButton;
        watchAdforKeyBtn = ui.GetChild("watchAdforKeyBtn").asButton;
        watchCoinAdBtn = ui.GetChild("watchCoinAdBtn").asButton;
        failScoreTxt = ui.GetChild("failScoreTxt").asTextField;
        bestScoreTxt = ui.GetChild("bestScoreTxt").asTextField;
        cmpProcessTxt = ui.GetChild("cmpProcessTxt").asTextField;
        watchAdAliveBtn = ui.GetChild("watchAdAliveBtn").asButton;
        restartBtn = ui.GetChild("restartBtn").asButton;
        failCoinTxt = ui.GetChild("failCoinTxt").asTextField;
        failDiamondImage = ui.GetChild("failDiamondImage").asImage;
        curLevelProgress = ui.GetChild("curLevelProgress").asProgress;
        level1Btn = ui.GetChild("level1Btn").asButton;
        level2Btn = ui.GetChild("level2Btn").asButton;
        level3Btn = ui.GetChild("level3Btn").asButton;
        CongratulationsTxt = ui.GetChild("CongratulationsTxt").asTextField;
        diamondLoader = ui.GetChild("diamondLoader").asLoader;
        // The "result" controller switches this window between its success and failure layouts.
        resultCtr  = ui.GetController("result");
    }
}
