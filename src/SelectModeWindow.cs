/*
 * Loads its package and creates the mode-select page on init. It binds no buttons and ignores
 * every window message.
 */
using FairyGUI;
using UnityEngine;

public class SelectModeWindow : BaseWindow
{
	public SelectModeWindow() : base("SelectModeWindow")
	{
	}
	protected override void OnInit()
	{
		UIManager.Singleton.LoadPackage(WinResConfig.SelectModeWindow.package);
		contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.SelectModeWindow.package, WinResConfig.SelectModeWindow.comName);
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
