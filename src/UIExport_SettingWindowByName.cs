/*
 * Resolves the settings window's close, sound, vibration and music buttons, plus its title and
 * vibration text fields, once and in constructor order.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SettingWindowByName
{
    public GButton closeBtn;
    public GTextField titleTxt;
    public GButton soundBtn;
    public GButton vibrationBtn;
    public GTextField vibrationTxt;
    public GButton musicBtn;

    public GComponent root;

    public UIExport_SettingWindowByName(GComponent ui)
    {
        root = ui;
        // Each lookup uses an exact child name, so a child renamed in the package throws here
        // instead of failing later.
        closeBtn = ui.GetChild("closeBtn").asButton;
        titleTxt = ui.GetChild("titleTxt").asTextField;
        soundBtn = ui.GetChild("soundBtn").asButton;
        vibrationBtn = ui.GetChild("vibrationBtn").asButton;
        vibrationTxt = ui.GetChild("vibrationTxt").asTextField;
        musicBtn = ui.GetChild("musicBtn").asButton;
    }
}
