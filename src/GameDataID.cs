/// <summary>
/// GameData keys of the shop (SkinWindow): the gold and the equipped weapon, skin and motion.
/// </summary>
public static class GameDataID
{
    public const int Gold = EventID.DataDiamond;
    public const int WeaponUnlock = EventID.DataCurWeaponId;
    public const int Skin = EventID.DataCurSkinId;
    public const int Motion = EventID.DataCurMotionId;
}
