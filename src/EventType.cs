/// <summary>
/// The event ids that CameraCtr listens on. It is global so that it is found before
/// UnityEngine.EventType.
/// </summary>
public static class EventType
{
    /// <summary>
    /// PushGameCtr.GameOver dispatches 420.
    /// </summary>
    public const int ON_GAME_OVER = EventID.GameOver;

    /// <summary>
    /// Nothing dispatches it; CameraCtr's handler is OnPlayerStartMove, the name EnemyGenerator
    /// gives its handler of EventID.StartMove (422), so it is that id.
    /// </summary>
    public const int ON_GAME_HIT_BACK = EventID.StartMove;
}
