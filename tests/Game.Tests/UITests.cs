using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Xunit;
using static HostRun;

// GRoot, UIManager and the other singletons are shared: these tests run in one collection, each from a known state.
[Collection("UI")]
public class UITests
{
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

    // A scene-wide touch-move handler for objects whose name holds a keyword fires once a touch as the finger moves
    // over one; lifting the finger and touching the same object again fires it again.
    [Fact]
    public void AUITouchMoveHandlerFiresAgainOnANewTouchOfTheSameObject()
    {
        var input = new InputManager();
        GObject item = GRoot.inst.AddChild(new GObject { name = "slotItem0" });
        int fired = 0;
        OnUITouchCallBack handle = target => fired++;
        EventCallback0 move = () => Stage.inst.onTouchMove.Call();
        input.RegisterUITouchMoveHandle("slotItem", handle);
        Stage.inst.onTouchBegin.Add(move);
        try
        {
            item.SimulateClick();
            item.SimulateClick();
            Assert.Equal(2, fired);
        }
        finally
        {
            Stage.inst.onTouchBegin.Remove(move);
            input.UnRegisterUITouchMoveHandle("slotItem", handle);
            GRoot.inst.RemoveChild(item, true);
        }
    }

    [Fact]
    public void TheColourConstantsAreTheirByteShades()
    {
        Assert.Equal(new Color(217 / 255f, 159 / 255f, 26 / 255f), Const.ColorGold);
        Assert.Equal(new Color(240 / 255f, 77 / 255f, 67 / 255f), Const.GoldRed);
    }
}
