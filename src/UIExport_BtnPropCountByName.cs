/*
 * Keeps a component and its "button" controller, found once by name at construction, after which
 * the constructor calls an empty InitLanguage.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BtnPropCountByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
internal class UIExport_BtnPropCountByName
{
    public Controller buttonCtr;
    public GComponent root;

    public UIExport_BtnPropCountByName(GComponent ui)
    {
        this.root = ui;
        buttonCtr = ui.GetController("button");

        this.InitLanguage(ui);
    }

    public void InitLanguage(GComponent ui)
    {
    }
}
