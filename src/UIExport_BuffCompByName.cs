/*
 * Collects a buff component's parts at construction: an icon loader, a time image, adBtn and noBtn
 * as buttons, the "move" controller, and two transitions. The transitions are looked up by their
 * full names, while the controller name drops the Ctr suffix used by its field.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// UIExport_BuffCompByName
/// 代码由FairyGUI工具生成，不要手动修改
/// </summary>
public class UIExport_BuffCompByName
{
    public GLoader iconLoader;
    public GImage  timeImage;
    public GButton  adBtn;
    public GButton  noBtn;
    public Controller moveCtr;
    public Transition moveDownTransition;
    public Transition moveUpTransition;
    public GComponent root;

    public UIExport_BuffCompByName(GComponent ui)
    {
        this.root = ui;
        iconLoader = ui.GetChild("iconLoader").asLoader;
        timeImage = ui.GetChild("timeImage").asImage;
        adBtn = ui.GetChild("adBtn").asButton;
        noBtn = ui.GetChild("noBtn").asButton;
        moveCtr  = ui.GetController("move");
        moveDownTransition = ui.GetTransition("moveDownTransition");
        moveUpTransition = ui.GetTransition("moveUpTransition");
    }
}
