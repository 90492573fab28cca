using FairyGUI;

/// <summary>
/// A window that UIManager opens by its name. Subclasses build contentPane in OnInit (once, on the
/// first open), refresh in OnShown, clean up in OnHide and OnClose, and take UIManager's messages in
/// HandleMessage.
/// </summary>
public class BaseWindow : Window
{
    private bool hasAnim;
    private TapAnim anim;
    private float animMin;
    private float animTime1;
    private float animMax;
    private float animTime2;
    private float animTime3;

    public BaseWindow(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Runs when UIManager closes the window, after OnHide.
    /// </summary>
    protected virtual void OnClose()
    {
    }

    public virtual void HandleMessage(int msgId, object para)
    {
    }

    /// <summary>
    /// Sets the rubber animation (UIAnimTool.DoRubberAnim) that the window plays when opened with
    /// playAnim and in CloseAnimDefault before it closes.
    /// </summary>
    public void ShowAnim(TapAnim anim, float min, float time1, float max, float time2, float time3)
    {
        hasAnim = true;
        this.anim = anim;
        animMin = min;
        animTime1 = time1;
        animMax = max;
        animTime2 = time2;
        animTime3 = time3;
    }

    public void PlayShowAnim()
    {
        if (hasAnim)
        {
            UIAnimTool.DoRubberAnim(contentPane, anim, animMin, animTime1, animMax, animTime2, animTime3);
        }
    }

    /// <summary>
    /// Plays the animation set with ShowAnim, then closes; closes at once without one.
    /// </summary>
    public void CloseAnimDefault()
    {
        if (hasAnim)
        {
            UIAnimTool.DoRubberAnim(contentPane, anim, animMin, animTime1, animMax, animTime2, animTime3, CloseWin);
        }
        else
        {
            CloseWin();
        }
    }

    public void CloseWin()
    {
        SingletonTemplate<UIManager>.Singleton.CloseWindow(GetType());
    }

    /// <summary>
    /// UIManager's part of closing: hide (OnHide), OnClose, then dispose.
    /// </summary>
    public void Close()
    {
        Hide();
        OnClose();
        Dispose();
    }
}
