/*
 * Keeps a dev component's item list and OK button, resolved by child name in the constructor,
 * together with the root component.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_DevCompByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_DevCompByName
{
    public GList itemList;
    public GButton okBtn;
    public GComponent root;

    public UIExport_DevCompByName(GComponent ui)
    {
        this.root = ui;
        itemList = ui.GetChild("itemList").asList;
        okBtn = ui.GetChild("okBtn").asButton;
    }
}
