/*
 * Shows the splash page and, after a two-second LeanTween delay started in OnInit, opens
 * GuideWindow on the main UI layer and hides itself. Its shown, hide, close and message overrides
 * do nothing.
 */
using Data.Beans;
using Data.Containers;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class SplashWindow : BaseWindow
{
    public SplashWindow() : base("SplashWindow")
    {
    }

    protected override void OnInit()
    {
        SingletonTemplate<UIManager>.Singleton.LoadPackage(WinResConfig.SplashWindow.package);
        contentPane = SingletonTemplate<UIManager>.Singleton.CreateUIPage(WinResConfig.SplashWindow.package,
            WinResConfig.SplashWindow.comName,
            true);
        LeanTween.delayedCall(2, () =>
        {
            SingletonTemplate<UIManager>.Singleton.OpenWindow("GuideWindow", UILayer.MainUI);
            SingletonTemplate<UIManager>.Singleton.HideWindow("SplashWindow");
        });
    }

    protected override void OnShown()
    {
    }

    protected override void OnHide()
    {
    }

    protected override void OnClose()
    {
    }

    public override void HandleMessage(int msgId, object para)
    {
    }
}
