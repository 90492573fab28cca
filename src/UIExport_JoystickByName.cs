/*
 * Exposes the joystick component's circleImage and centerImage children as GImage fields, resolved
 * once by name when the wrapper is constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_JoystickByName
{
    public GImage circleImage;
    public GImage centerImage;

    public GComponent root;

    public UIExport_JoystickByName(GComponent ui)
    {
        root = ui;
        circleImage = ui.GetChild("circleImage").asImage;
        centerImage = ui.GetChild("centerImage").asImage;
    }
}
