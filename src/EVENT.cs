/// <summary>
/// GameData int keys and event ids as GameData and LavaChangeMat name them. Each has the value of
/// the EventID constant for the same thing; MAX_TAP_NUM has none and no writer.
/// </summary>
public enum EVENT
{
    TAP_NUM = EventID.DataCurLevel,
    DIAMOND = EventID.DataDiamond,
    MAX_COMBO_NUM = EventID.DataMaxCombo,
    CUR_SKIN = EventID.DataCurSkinId,
    CUR_WEAPON = EventID.DataCurWeaponId,
    CUR_MOTION = EventID.DataCurMotionId,
    CUR_WEAPON_UNLOCK_LEVEL = EventID.DataCurWeaponUnlockLevel,
    EXTRA_WEAPON_DATA = EventID.DataCurWeaponUnlockIndex,
    GREEN_COIN = EventID.DataCurGreenCoin,
    TIME_LAST_DATA = EventID.DataLoginTime,
    CUR_GOLD_NUM = EventID.CurLevelCoinCount,
    MAX_TAP_NUM = 1021,
    ENV_COLOR_CHANGE = EventID.OnChangeEnvColor
}
