/// <summary>
/// The same four stages for the whole table; its values match SlotColumnState, but it is a separate
/// type.
/// </summary>
public enum SlotTableState
{
    ready,
    rolling,
    slow,
    end
}
