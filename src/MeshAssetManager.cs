/// <summary>
/// One shared AssetManager instance that creates a MeshAsset for each name.
/// </summary>
public class MeshAssetManager : AssetManager
{
    public static readonly MeshAssetManager Singleton = new MeshAssetManager();

    protected override BundleAsset CreateAsset(string name)
    {
        return new MeshAsset(this, name);
    }
}
