/// <summary>
/// GameData keys of FruitWindow. Its prize is saved as the current weapon, which
/// Player.CheckSwitchSkinOrWeapon then equips.
/// </summary>
public enum DataKeyIndex
{
    UserLevel = EventID.DataCurLevel,
    CurFurnaceRewardId = EventID.DataCurWeaponId
}
