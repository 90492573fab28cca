using FairyGUI;

/// <summary>
/// Top-layer overlay for short tips. Message 1 (Tools.ShowTip) shows its text in the tip, which
/// hides itself again with its autoHideTransition.
/// </summary>
public class CommonWindow : BaseWindow
{
    private UIExport_CommonWindowByName uis;

    public CommonWindow() : base(WinResConfig.CommonWindow.comName)
    {
    }

    protected override void OnInit()
    {
        UIManager.Singleton.LoadPackage(WinResConfig.CommonWindow.package);
        contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.CommonWindow.package, WinResConfig.CommonWindow.comName, true);
        uis = new UIExport_CommonWindowByName(contentPane);
        // The overlay covers the screen, so it must not take the touches meant for the windows
        // below.
        uis.root.touchable = false;
        uis.tip.showTipCtr.SetSelectedIndex(0);
    }

    public override void HandleMessage(int msgId, object para)
    {
        if (msgId == 1)
        {
            uis.tip.Txt.text = (string)para;
            uis.tip.showTipCtr.SetSelectedIndex(1);
            uis.tip.autoHideTransition.Play(() =>
            {
                uis.tip.showTipCtr.SetSelectedIndex(0);
            });
        }
    }
}
