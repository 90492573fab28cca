/// <summary>
/// MainWindow messages sent by PushGameCtr. INIT shows the home page (0), REFRESH_UI the play page
/// (1), HIDE_BOTTOM the page without the bottom bar (3), UPDATE_WEAPON refreshes the slot and fruit
/// buttons (25), SHOW_BUFF may offer a buff at the start of a stage (27). MainWindow has no case for
/// UPDATE_HP and HIDE_SHARE.
/// </summary>
public enum MainWindowMsg
{
    INIT = 0,
    REFRESH_UI = 1,
    UPDATE_HP = 2,
    HIDE_BOTTOM = 3,
    HIDE_SHARE = 4,
    UPDATE_WEAPON = 25,
    SHOW_BUFF = 27
}
