using System.Collections.Generic;

/// <summary>
/// Keeps one BundleAsset per name for one kind of asset. Load makes the asset on first use and loads
/// it synchronously; one that fails to load stays unloaded and is tried again next time.
/// </summary>
public abstract class AssetManager
{
    private Dictionary<string, BundleAsset> assets = new Dictionary<string, BundleAsset>();

    protected abstract BundleAsset CreateAsset(string name);

    public BundleAsset Load(string name)
    {
        BundleAsset asset;
        if (!assets.TryGetValue(name, out asset))
        {
            asset = CreateAsset(name);
            assets[name] = asset;
        }
        asset.Load();
        return asset;
    }
}
