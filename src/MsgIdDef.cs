/// <summary>
/// SlotWindow messages, compared with the int message id.
/// </summary>
public static class MsgIdDef
{
    public const int REFRESH_GAREEN_COIN = (int)LayoutCommand.LayoutCommand_LevelUpdate;
    public const int REFRESH_FREE_SPIN = (int)LayoutCommand.LayoutCommand_DataChange;
}
