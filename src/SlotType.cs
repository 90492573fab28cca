/// <summary>
/// An enum with no members; a SlotType value can still hold any int and is 0 by default.
/// </summary>
public enum SlotType
{
}
