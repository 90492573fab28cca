/// <summary>
/// Level type as LevelConfig sets it; gold levels are 2.
/// </summary>
public enum LevelType
{
    GOLD = 2
}
