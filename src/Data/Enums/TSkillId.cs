namespace Data.Enums
{
    /// <summary>
    /// Skill ids held in a DataComponent id slot.
    /// </summary>
    public enum TSkillId
    {
        SUPERARMOR = 1
    }
}
