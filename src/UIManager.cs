using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Opens, hides and closes the windows (BaseWindow) on the layers under GRoot, and passes messages to
/// them by window name. A window type is known by its class name once registered; an opened window
/// is kept until it is closed, so a hidden one keeps its state and still gets its messages.
/// </summary>
public class UIManager : SingletonTemplate<UIManager>
{
    /// <summary>
    /// OverWindow's message ids for the coin flights: one coin or golfFlyCount coins, from a UI
    /// position or from a PropInfo.
    /// </summary>
    public enum ENotifyType
    {
        FlyGoldToBagPoint = 1,
        FlyGoldToBag_PropInfo = 2,
        FlyMultGoldToBagPoint = 3,
        FlyMultGoldToBag_PropInfo = 4
    }

    private UIExport_UILayerByName layers;
    private GComponent[] layerComs;
    private Dictionary<string, Type> windowTypes = new Dictionary<string, Type>();
    private Dictionary<string, BaseWindow> windows = new Dictionary<string, BaseWindow>();

    /// <summary>
    /// Puts the layer container (Base/UILayer) under GRoot and registers the window types of
    /// WinResConfig.
    /// </summary>
    public void Init()
    {
        LoadPackage("Base");
        layers = new UIExport_UILayerByName(CreateUIPage("Base", "UILayer", true));
        GRoot.inst.AddChild(layers.root);
        layerComs = new GComponent[] { layers.Bottom.root, layers.MainUI.root, layers.HUD.root, layers.HUD1.root,
            layers.Popup.root, layers.Notice.root, layers.Guide.root, layers.Loading.root, layers.God.root };
        CSWindowRegister.Register();
    }

    public void ReqisterWindowType(Type type)
    {
        windowTypes[type.Name] = type;
    }

    /// <summary>
    /// A name that no registered type answers is logged and skipped, and null is returned.
    /// </summary>
    public BaseWindow OpenWindow(string name, UILayer layer, bool playAnim = false, int sortingOrder = 0)
    {
        BaseWindow win;
        if (windows.TryGetValue(name, out win))
        {
            return Show(win, layer, playAnim, sortingOrder);
        }
        Type type;
        if (!windowTypes.TryGetValue(name, out type))
        {
            Debug.LogWarning("UIManager: no window type for " + name);
            return null;
        }
        return OpenWindow(type, layer, playAnim, sortingOrder);
    }

    /// <summary>
    /// The first open makes the window (its OnInit runs as it goes on the layer, then OnShown); a
    /// hidden one is shown again (OnShown) and an open one comes to the front of its layer.
    /// playAnim plays the animation that the window set with ShowAnim; sortingOrder, when not 0,
    /// orders the window within its layer.
    /// </summary>
    public BaseWindow OpenWindow(Type type, UILayer layer, bool playAnim = false, int sortingOrder = 0)
    {
        BaseWindow win = Find(type);
        if (win == null)
        {
            ReqisterWindowType(type);
            win = (BaseWindow)Activator.CreateInstance(type);
            windows[win.name] = win;
        }
        return Show(win, layer, playAnim, sortingOrder);
    }

    private BaseWindow Show(BaseWindow win, UILayer layer, bool playAnim, int sortingOrder)
    {
        if (sortingOrder != 0)
        {
            win.sortingOrder = sortingOrder;
        }
        GComponent layerCom = layerComs[(int)layer];
        if (win.parent == layerCom)
        {
            win.BringToFront();
        }
        else
        {
            layerCom.AddChild(win);
        }
        if (playAnim)
        {
            win.PlayShowAnim();
        }
        return win;
    }

    private BaseWindow Find(Type type)
    {
        foreach (BaseWindow win in windows.Values)
        {
            if (win.GetType() == type)
            {
                return win;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the window off screen (OnHide) and keeps it for the next open.
    /// </summary>
    public void HideWindow(string name)
    {
        BaseWindow win;
        if (windows.TryGetValue(name, out win))
        {
            win.Hide();
        }
    }

    /// <summary>
    /// Hides the window (OnHide), then OnClose, and drops it; the next open makes a new one.
    /// </summary>
    public void CloseWindow(Type type)
    {
        BaseWindow win = Find(type);
        if (win != null)
        {
            windows.Remove(win.name);
            win.Close();
        }
    }

    public bool IsWindowOpen(string name)
    {
        BaseWindow win;
        return windows.TryGetValue(name, out win) && win.isShowing;
    }

    /// <summary>
    /// Hands the message to the window's HandleMessage; a window that was never opened or is closed
    /// gets nothing.
    /// </summary>
    public void SendWindowMessage(string name, int msgId, object para = null)
    {
        BaseWindow win;
        if (windows.TryGetValue(name, out win))
        {
            win.HandleMessage(msgId, para);
        }
    }

    public void LoadPackage(string package)
    {
        UIPackage.AddPackage("UI/" + package);
    }

    /// <summary>
    /// A new copy of the component; fullScreen sizes it to the screen.
    /// </summary>
    public GComponent CreateUIPage(string package, string comName, bool fullScreen = false)
    {
        GComponent page = UIPackage.CreateObject(package, comName).asCom;
        if (fullScreen)
        {
            page.MakeFullScreen();
        }
        return page;
    }

    public string GetItemUrl(string package, string resName)
    {
        return UIPackage.GetItemURL(package, resName);
    }

    /// <summary>
    /// Makes the model (isModel) or the effect at path name and shows it in the graph at scale, in
    /// place of what the graph showed before unless clearOld is false.
    /// </summary>
    public static GameObject ShowEft(string name, GGraph graph, bool isModel = true, bool clearOld = true, float scale = 100f)
    {
        GameObject go = isModel ? ResHelper.CreateModel(name, Vector3.zero) : ResHelper.CreateEft(name, Vector3.zero, null);
        ShowObj(go, graph, scale, clearOld);
        return go;
    }

    /// <summary>
    /// Wraps the object into the graph (a GoWrapper), at the graph's origin and at scale (UI pixels
    /// per unit).
    /// </summary>
    public static void ShowObj(GameObject obj, GGraph graph, float scale, bool clearOld = true)
    {
        if (clearOld)
        {
            DestroyUIEft(graph);
        }
        GoWrapper wrapper = graph.displayObject as GoWrapper;
        if (wrapper == null)
        {
            wrapper = new GoWrapper();
            graph.SetNativeObject(wrapper);
        }
        wrapper.SetWrapTarget(obj, false);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Destroys the model or effect that the graph shows.
    /// </summary>
    public static void DestroyUIEft(GGraph graph)
    {
        GoWrapper wrapper = graph.displayObject as GoWrapper;
        if (wrapper != null && wrapper.wrapTarget != null)
        {
            ResHelper.DestroyGameObjectNoRef(wrapper.wrapTarget);
            wrapper.wrapTarget = null;
        }
    }
}
