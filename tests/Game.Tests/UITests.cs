using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Xunit;

// GRoot, UIManager and the other singletons are shared: these tests run in one collection, each from a known state.
[Collection("UI")]
public class UITests
{
    static UIManager Ui()
    {
        if (GRoot.inst.GetChild("UILayer") == null)
        {
            UIManager.Singleton.Init();
        }
        UIManager.Singleton.CloseWindow(typeof(CommonWindow));
        return UIManager.Singleton;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Frame(1f / 60);
        }
    }

    static GComponent Tip(BaseWindow win) => win.contentPane.GetChild("tip").asCom;

    [Fact]
    public void EventDispatcherRunsHandlersOnceListenersAndRemovals()
    {
        const int id = 987001;
        var seen = new List<string>();
        EventAction a = (evt, para) => seen.Add("a" + para);
        EventAction once = (evt, para) => seen.Add("once" + para);
        EventAction late = (evt, para) => seen.Add("late" + para);
        EventAction b = (evt, para) =>
        {
            seen.Add("b" + para);
            EventDispatcher.Singleton.AddListener(id, late);
        };
        EventDispatcher.Singleton.AddListener(id, a);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(id, b);
        EventDispatcher.Singleton.AddListenerOnce(id, once);
        EventDispatcher.Singleton.AddListenerOnce(id, late);
        EventDispatcher.Singleton.RemoveListener(id, late);
        EventDispatcher.Singleton.DispatchEvent(id, 1);
        EventDispatcher.Singleton.RemoveListener(id, b);
        EventDispatcher.Singleton.DispatchEvent(id, 2);
        EventDispatcher.Singleton.RemoveListener(id, a);
        EventDispatcher.Singleton.RemoveListener(id, late);
        EventDispatcher.Singleton.DispatchEvent(id, 3);
        Assert.Equal(new[] { "a1", "b1", "once1", "a2", "late2" }, seen);
    }

    [Fact]
    public void UIManagerOpensMessagesHidesAndClosesWindows()
    {
        UIManager ui = Ui();
        BaseWindow win = ui.OpenWindow(WinResConfig.CommonWindow.comName, UILayer.God);
        Assert.IsType<CommonWindow>(win);
        Assert.Equal("God", win.parent.name);
        Assert.Same(win, ui.OpenWindow(typeof(CommonWindow), UILayer.God));
        Assert.True(ui.IsWindowOpen("CommonWindow"));

        // Tools.ShowTip's message shows the text; the tip hides itself after its transition.
        Tools.ShowTip("hello");
        Assert.Equal(("hello", 1), (Tip(win).GetChild("Txt").text, Tip(win).GetController("showTip").selectedIndex));
        Frames(100);
        Assert.Equal(0, Tip(win).GetController("showTip").selectedIndex);

        // A hidden window is kept and still gets messages; the next open shows the same one.
        ui.HideWindow("CommonWindow");
        Assert.False(ui.IsWindowOpen("CommonWindow"));
        Assert.Null(win.parent);
        Tools.ShowTip("while hidden");
        Assert.Same(win, ui.OpenWindow("CommonWindow", UILayer.God));
        Assert.Equal("while hidden", Tip(win).GetChild("Txt").text);

        // A closed one is dropped: no messages, and the next open makes a new one.
        ui.CloseWindow(typeof(CommonWindow));
        Assert.False(ui.IsWindowOpen("CommonWindow"));
        Tools.ShowTip("closed");
        BaseWindow again = ui.OpenWindow("CommonWindow", UILayer.God);
        Assert.NotSame(win, again);
        Assert.NotEqual("while hidden", Tip(again).GetChild("Txt").text);

        // A name that no window type answers is skipped.
        int count = GRoot.inst.GetChild("UILayer").asCom.GetChild("Guide").asCom.numChildren;
        Assert.Null(ui.OpenWindow("GuideWindow", UILayer.Guide));
        Assert.Equal(count, GRoot.inst.GetChild("UILayer").asCom.GetChild("Guide").asCom.numChildren);
        ui.CloseWindow(typeof(CommonWindow));
    }

    [Fact]
    public void VideoAdRewardComesThroughLaunchVideoCallBack()
    {
        // Launch's Awake sets up the SDKs; it is disabled so that its Start (the whole boot) does not run.
        var go = new GameObject("Launch");
        go.AddComponent<Launch>().enabled = false;
        try
        {
            int rewarded = 0, failed = 0;
            Stark.Instance.ShowVideoAd(() => rewarded++, null, null, () => failed++);
            Assert.Equal(0, rewarded);
            Frames(2);
            Assert.Equal((1, 0), (rewarded, failed));
            Frames(2);
            Assert.Equal(1, rewarded);

            // The error callback runs when the activity reports a failure.
            Stark.Instance.ShowVideoAd(() => rewarded++, null, null, () => failed++);
            go.SendMessage("VideoCallBack", "failed");
            Assert.Equal((1, 1), (rewarded, failed));
            Frames(2);
        }
        finally
        {
            Object.DestroyImmediate(go);
        }
    }
}
