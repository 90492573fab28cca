/*
 * Wraps a common window component. Its tip and moveTip children are each wrapped in their own
 * UIExport class, built from the child as a component, and screenGraph is kept as a graph.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_CommonWindowByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_CommonWindowByName
{
    public UIExport_TipTxtByName tip;
    public UIExport_MoveUpTxtByName moveTip;
    public GGraph screenGraph;
    public GComponent root;

    public UIExport_CommonWindowByName(GComponent ui)
    {
        this.root = ui;
        tip = new UIExport_TipTxtByName(ui.GetChild("tip").asCom);
        moveTip = new UIExport_MoveUpTxtByName(ui.GetChild("moveTip").asCom);
        screenGraph = ui.GetChild("screenGraph").asGraph;
    }
}
