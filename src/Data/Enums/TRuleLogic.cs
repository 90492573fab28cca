namespace Data.Enums
{
    /// <summary>
    /// Drag skills, the skill3 values of t_weapon.
    /// </summary>
    public enum TRuleLogic
    {
        SWEEPER_SUCK = 1,
        CHANZI_SUCK = 2
    }
}
