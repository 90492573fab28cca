/*
 * Binds the weapon unlock window's effectGraph, adBtn, noThanksBtn and nextBtn children, and its
 * "isHaveAd" controller, in one constructor pass.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_WeaponUnlockWindowByName
{
    public GGraph effectGraph;
    public GButton adBtn;
    public GButton noThanksBtn;
    public GButton nextBtn;
    public Controller isHaveAdCtr;

    public GComponent root;

    public UIExport_WeaponUnlockWindowByName(GComponent ui)
    {
        root = ui;
        effectGraph = ui.GetChild("effectGraph").asGraph;
        adBtn = ui.GetChild("adBtn").asButton;
        noThanksBtn = ui.GetChild("noThanksBtn").asButton;
        nextBtn = ui.GetChild("nextBtn").asButton;
        // isHaveAdCtr is null, not an error, when the component has no "isHaveAd" controller.
        isHaveAdCtr = ui.GetController("isHaveAd");
    }
}
