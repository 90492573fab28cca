/*
 * A settings popup that flips the static sound and vibration flags in GameData. After every change
 * it copies those flags onto the two buttons' selected state. The close button plays the default
 * close animation.
 */
using FairyGUI;

public class SettingWindow : BaseWindow
{
    UIExport_SettingWindowByName uis;
	public SettingWindow() : base("SettingWindow")
	{
	}

	protected override void OnInit()
	{
		UIManager.Singleton.LoadPackage(WinResConfig.SettingWindow.package);
		contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.SettingWindow.package, WinResConfig.SettingWindow.comName);
		uis = new UIExport_SettingWindowByName(contentPane);
        uis.closeBtn.onClick.Set(CloseAnimDefault);
        ShowAnim(TapAnim.scale, 0.98f, 0.1f, 1.02f, 0.08f, 0.1f);

        uis.vibrationBtn.onClick.Add(toggleShake);
        uis.soundBtn.onClick.Set(toggleAudio);

        // Tween effects are disabled while the saved state is first applied, so the buttons appear
        // already set instead of animating. They are re-enabled for later clicks.
        GearBase.disableAllTweenEffect = true;
        updateState();
        GearBase.disableAllTweenEffect = false;
    }

    private void toggleAudio()
    {
        GameData.toggleAudio = !GameData.toggleAudio;
        updateState();
    }

    private void toggleShake()
    {
        GameData.toggleShake = !GameData.toggleShake;
        updateState();
    }
    private void updateState()
    {
        uis.soundBtn.selected = GameData.toggleAudio;
        uis.vibrationBtn.selected = GameData.toggleShake;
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
