/*
 * Binds a debug item's title text field and its editable value input, found as the titleTxt and
 * valueInTxt children when the wrapper is built.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_DebugItemByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_DebugItemByName
{
    public GTextField  titleTxt;
    public GTextInput  valueInTxt;
    public GComponent root;

    public UIExport_DebugItemByName(GComponent ui)
    {
        this.root = ui;
        titleTxt = ui.GetChild("titleTxt").asTextField;
        valueInTxt = ui.GetChild("valueInTxt").asTextInput;
    }
}
