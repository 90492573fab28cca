/// <summary>
/// GameEndWindow messages: 0 fills the win page, 1 the fail page.
/// </summary>
public enum GameEndEvent
{
    WIN = 0,
    IDLE = 1
}
