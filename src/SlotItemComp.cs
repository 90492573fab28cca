/*
 * Wraps one reel row's exported component, setting the icon loader's URL through UIManager and
 * driving a frame-animation loader for effects. The index given at construction is stored in the
 * component's data, so the column can map recycled objects back to this wrapper.
 */
using FairyGUI;

/// <summary>
/// 一个item的逻辑类
/// </summary>
public class SlotItemComp
{
    /// <summary>
    /// Set when this row is reported as a result, and cleared at the next spin start.
    /// </summary>
    public bool isResult;

    string package;
    public int id;
    public UIExport_SlotItemByName uis;

    public string iconEft = "eft_";

    public SlotItemComp(GComponent obj, int id, string package)
    {
        uis = new UIExport_SlotItemByName(obj);
        uis.root.data = id;
        this.id = id;
        this.package = package;
    }


    public void SetIcon(string package, string name)
    {
        uis.iconLoader.url = UIManager.Singleton.GetItemUrl(package, name);
    }

    public void ShowFrameEft(string package, string eftName, int frameCount = -1, EventCallback1 callback = null, int loopCount = 1)
    {
        uis.eftLoader.url = UIManager.Singleton.GetItemUrl(package, eftName);
        // A loopCount of zero or less hides the effect but still configures the clip.
        uis.eftLoader.visible = loopCount > 0;
        if (uis.eftLoader.movieClip != null)
        {
            uis.eftLoader.playing = true;
            if (callback != null)
            {
                uis.eftLoader.movieClip.onPlayEnd.Set(callback);
            }
            else
            {
                uis.eftLoader.movieClip.onPlayEnd.Clear();
            }
            uis.eftLoader.movieClip.SetPlaySettings(0, frameCount, loopCount);

        }

    }

    public int GetEftFrameCount(int iconId)
    {
        // Builds the effect name from iconEft and the id, so "eft_" and 7 give "eft_7".
        return GetEftFrameCount(iconEft + iconId);
    }

    public int GetEftFrameCount(string eftName)
    {
        // Loads the effect, rewinds and hides it, then returns its frame count, or -1 when no clip
        // loaded.
        uis.eftLoader.url = UIManager.Singleton.GetItemUrl(package, eftName);
        if (uis.eftLoader.movieClip != null)
        {
            uis.eftLoader.movieClip.frame = 0;
            uis.eftLoader.playing = false;
            uis.eftLoader.visible = false;
            return uis.eftLoader.movieClip.frames.Length;
        }
        return -1;
    }

}
