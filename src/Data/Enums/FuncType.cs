namespace Data.Enums
{
    /// <summary>
    /// GameData keys of the equipped skin, weapon and motion, as Player reads them.
    /// </summary>
    public enum FuncType
    {
        USE_CLOTH = EventID.DataCurSkinId,
        CLOTHE_EQUIP_WEAPON = EventID.DataCurWeaponId,
        MOTION_ID = EventID.DataCurMotionId
    }
}
