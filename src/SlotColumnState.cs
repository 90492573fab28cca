/// <summary>
/// The four stages of one slot column, ready, rolling, slow and end, valued 0 to 3.
/// </summary>
public enum SlotColumnState
{
    ready,
    rolling,
    slow,
    end
}
