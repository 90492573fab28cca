/// <summary>
/// Player events. The buff ids are those BuffList sends; nothing listens to the ground timer ones.
/// </summary>
public enum IGIEvents
{
    EVT_HANDLE_BUFF = EventID.OnAddBuff,
    EVT_REMOVE_BUFF = EventID.OnRemoveBuff,
    EVT_START_RESET_GROUND_TIMER = 2005,
    EVT_STOP_RESET_GROUND_TIMER = 2006
}
