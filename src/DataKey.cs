/// <summary>
/// GameData keys read uncast by the windows, and the DataComponent slot that holds an id (slot 1,
/// as Player.HandleSuperArmor reads it). isCurBoss is written nowhere.
/// </summary>
public static class DataKey
{
    public const int curLevel = EventID.DataCurLevel;
    public const int oneGameTotal = EventID.DataDiamond;
    public const int oneGameKill = EventID.DataOneGameKillMonster;
    public const int isCurBoss = 1022;
    public const int id = 1;
}
