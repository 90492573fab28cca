/*
 * Holds a FairyGUI component and its "audio" controller, which the constructor looks up once
 * before calling an empty InitLanguage.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_AudioBtnByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
internal class UIExport_AudioBtnByName
{
    public Controller audioCtr;
    public GComponent root;

    public UIExport_AudioBtnByName(GComponent ui)
    {
        this.root = ui;
        audioCtr  = ui.GetController("audio");

        this.InitLanguage(ui);
    }

    public void InitLanguage(GComponent ui)
    {
    }
}
