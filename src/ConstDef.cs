/// <summary>
/// Fixed game values.
/// </summary>
public static class ConstDef
{
    public const int MAX_PER_SPIN_FREE_COUNT = 5;
}
