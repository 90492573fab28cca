/// <summary>
/// t_anything ids read by SlotWindow.
/// </summary>
public static class ConfigIndex
{
    public const int PER_COST = 3;
    public const int GREEN_COIN_EXCHANGE_NEED = 7;
}
