/// <summary>
/// DataComponent ids of pickups, as PlayerAddProp grants them (5 gold, 6 green coin).
/// </summary>
public enum PropType
{
    Gold = 5,
    GreenCoin = 6
}
