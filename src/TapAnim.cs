namespace FairyGUI
{
    /// <summary>
    /// The kind of tap feedback on a button (GButton.Set) or window (BaseWindow.ShowAnim); scale is
    /// UIAnimTool's rubber scale.
    /// </summary>
    public enum TapAnim
    {
        scale
    }
}
