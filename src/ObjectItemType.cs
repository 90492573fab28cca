/// <summary>
/// GameData keys counted or read per object kind.
/// </summary>
public static class ObjectItemType
{
    public const int KillEnemy = EventID.DataOneGameKillMonster;
    public const int Skin = EventID.DataCurSkinId;
}
