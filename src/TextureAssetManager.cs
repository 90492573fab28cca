/// <summary>
/// A shared AssetManager that creates TextureAssets and hides Load behind a version that casts the
/// result to TextureAsset.
/// </summary>
public class TextureAssetManager : AssetManager
{
    public static readonly TextureAssetManager Singleton = new TextureAssetManager();

    protected override BundleAsset CreateAsset(string name)
    {
        return new TextureAsset(this, name);
    }

    public new TextureAsset Load(string name)
    {
        return (TextureAsset)base.Load(name);
    }
}
