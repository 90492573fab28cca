/// <summary>
/// Event sent after every gold change.
/// </summary>
public enum DataEvent
{
    GET_GOLD = EventID.ChangeGold
}
