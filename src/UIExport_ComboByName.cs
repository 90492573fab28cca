/*
 * Caches a combo component's coin and time text fields, its time image and its "numTransition"
 * transition. All are looked up by name in the constructor, so callers can update the text and
 * play the transition directly.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_ComboByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_ComboByName
{
    public GTextField  coinTxt;
    public GImage  timeImage;
    public GTextField  timeTxt;
    public Transition numTransition;
    public GComponent root;

    public UIExport_ComboByName(GComponent ui)
    {
        this.root = ui;
        coinTxt = ui.GetChild("coinTxt").asTextField;
        timeImage = ui.GetChild("timeImage").asImage;
        timeTxt = ui.GetChild("timeTxt").asTextField;
        numTransition = ui.GetTransition("numTransition");
    }
}
