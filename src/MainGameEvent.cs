/// <summary>
/// Stage events of PushGameCtr and RandomEnvColor; LevelPassTrigger, OnceFloorTrigger and
/// ChangeMatMono use the same ids under their EventID names.
/// </summary>
public enum MainGameEvent
{
    SMALL_LEVEL_PASS = EventID.LevelPass,
    BIG_LEVEL_PASS = EventID.BigLevelPass,
    SMALL_LEVEL_PASS_PARA2 = 2003,
    START_GAME = EventID.GameStart,
    REVIVE_GAME = EventID.GameContinue,
    ENVCOLOR_CHANGE = EventID.OnChangeEnvColor
}
