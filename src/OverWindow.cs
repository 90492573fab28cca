/*
 * Drives a non-touchable overlay that flies coin icons from a UI point into the gold or green-coin
 * counter. HandleMessage chooses either one coin or DebugTool's golfFlyCount coins. FlyGold with a
 * count staggers single flights 0.08 s apart. Each flight fades a new component in while it bursts
 * to a random nearby point, then moves it along a curve to the target. It then removes the
 * component and sends message 23 so MainWindow bounces its gold text.
 */
using static DataComponent;
using EntityCtrCore;
using FairyGUI;
using UnityEngine;

public class OverWindow : BaseWindow
{
	private UIExport_OverWindowByName uis;

    float adMult = 1;
    float diamondMult = 1;

    float speed = 1200;
    float time = 0.2f;
	public OverWindow() : base("OverWindow")
	{
	}

	protected override void OnInit()
	{
		UIManager.Singleton.LoadPackage("Main");
		contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.OverWindow.package, WinResConfig.OverWindow.comName);
		uis = new UIExport_OverWindowByName(contentPane);
		// The overlay ignores touches so that flying coins do not block input to the windows
		// beneath it.
		uis.root.touchable = false;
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
        if (msgId == (int)UIManager.ENotifyType.FlyGoldToBagPoint)
        {
            // FlyGoldToBagPoint flies a single gold coin, FlyGoldToBag_PropInfo one gold or green
            // coin, depending on the prop id. The two FlyMultGold messages fly golfFlyCount coins.
            FlyGold((Vector2)para, 1);
        }
        if (msgId == (int)UIManager.ENotifyType.FlyGoldToBag_PropInfo)
        {
            PropInfo info = para as PropInfo;
            if (info != null)
            {
                if (info.data.id == (int)PropType.Gold)
                {
                    FlyGold(info.uiPos, 1);
                }
                else if (info.data.id == (int)PropType.GreenCoin)
                {
                    FlyGold(info.uiPos, 1, WinResConfig.GreenCoinItem.package, WinResConfig.GreenCoinItem.comName, 1);
                }
            }
        }

        if (msgId == (int)UIManager.ENotifyType.FlyMultGoldToBagPoint)
        {
            FlyMultGold((Vector2)para);
        }
        if (msgId == (int)UIManager.ENotifyType.FlyMultGoldToBag_PropInfo)
        {
            PropInfo info = para as PropInfo;
            FlyMultGold(info.uiPos);
        }
    }

    public void UpdateInfo()
    {

    }

    public void FlyMultGold(Vector2 uipos, string package = null, string comName = null, int posType = 0)
    {
        int gold = DebugTool.Singleton.golfFlyCount;
        FlyGold(uipos, gold, package, comName, posType);
    }

    /// <summary>
    /// Schedules one single-coin flight per count, 0.08 s apart. For example, a count of 5 launches
    /// at 0, 0.08, 0.16, 0.24 and 0.32 s, and a count of 0 launches none.
    /// </summary>
    public void FlyGold(Vector2 uipos, int count, string package = null, string comName = null, int posType = 0)
    {
        var pos = posType;
        for (var index = 0; index < count; index += 1)
        {
            LeanTween.delayedCall(index * 0.08f, () =>
            {
                FlyGold(uipos, package, comName, pos);
            });
        }
    }

    public void FlyGold(Vector2 uipos, string package = null, string comName = null,  int type = 0)
    {
        // A null package or comName falls back to the gold item. x = -1000 keeps the new item
        // off-screen until Fly positions it.
        var diamond = UIManager.Singleton.CreateUIPage(package == null ? WinResConfig.GoldItem.package : package, comName == null ? WinResConfig.GoldItem.comName : comName, false);
        diamond.pivot = Vector2.one * 0.5f;
        diamond.pivotAsAnchor = true;
        diamond.x = -1000;
        var from = uipos;
        Vector2 to = Vector2.zero;
        // Type 0 targets the gold icon and type 1 the green-coin button's n3 child. Any other type
        // leaves the target at the root's local origin.
        if (type == 0)
        {
            to = uis.root.GlobalToLocal(uis.goldBtn.GetChild("icon").LocalToGlobal(Vector2.zero));
        }
        else if (type == 1)
        {
            to = uis.root.GlobalToLocal(uis.greenCoin1Btn.GetChild("n3").LocalToGlobal(Vector2.zero));
        }
        
        Fly(diamond, from, to, time);
    }

    public void Fly(FairyGUI.GComponent uiobj, Vector2 from, Vector2 to, float time)
    {

        // The burst point lies within 200 units of the start. The fade and the burst both take 0.3
        // s before the curved move at speed begins.
        float space = 200;
        Vector2 burstOffset = Random.insideUnitCircle * space;
        Vector2 burstPos = from + burstOffset;

        uis.root.AddChild(uiobj);
        uiobj.xy = from;
        uiobj.alpha = 0;
        uiobj.TweenFade(1, 0.3f);
        uiobj.MoveFGUIObj(from, burstPos, 0.3f, LeanTweenType.easeOutCirc, () => {
            uiobj.MoveFGUIBezier(to, speed, LeanTweenType.easeInQuad, () =>
            {
                uis.root.RemoveChild(uiobj, true);
                UIManager.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, 23);
            });
        });
    }
}
