/// <summary>
/// One shared AssetManager instance that creates a SpriteAsset for each name.
/// </summary>
public class SpriteAssetManager : AssetManager
{
    public static readonly SpriteAssetManager Singleton = new SpriteAssetManager();

    protected override BundleAsset CreateAsset(string name)
    {
        return new SpriteAsset(this, name);
    }
}
