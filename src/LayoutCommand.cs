/// <summary>
/// Window messages sent by GameData: the first three to MainWindow (its cases 10, 12 and 24), the
/// other two to SlotWindow (MsgIdDef).
/// </summary>
public enum LayoutCommand
{
    LayoutCommand_ComboUpdate = 10,
    LayoutCommand_ShowDiamond = 12,
    LayoutCommand_ShowGreenCoin = 24,
    LayoutCommand_LevelUpdate = 20,
    LayoutCommand_DataChange = 21
}
