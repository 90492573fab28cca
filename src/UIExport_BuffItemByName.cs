/*
 * Binds a buff item's iconLoader as a loader and timeTxt as a text field, both resolved by child
 * name once when the wrapper is created.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BuffItemByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_BuffItemByName
{
    public GLoader iconLoader;
    public GTextField  timeTxt;
    public GComponent root;

    public UIExport_BuffItemByName(GComponent ui)
    {
        this.root = ui;
        iconLoader = ui.GetChild("iconLoader").asLoader;
        timeTxt = ui.GetChild("timeTxt").asTextField;
    }
}
