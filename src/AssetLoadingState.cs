/// <summary>
/// Tracks whether an asset is unloaded, loading or loaded, with fixed integer values.
/// </summary>
public enum AssetLoadingState
{
    Unload = 0,
    Loading = 1,
    Loaded = 2
}
