/// <summary>
/// A single shared AssetManager whose CreateAsset makes an AnimationClipAsset for each requested
/// name.
/// </summary>
public class AnimationClipAssetManager : AssetManager
{
    public static readonly AnimationClipAssetManager Singleton = new AnimationClipAssetManager();

    protected override BundleAsset CreateAsset(string name)
    {
        return new AnimationClipAsset(this, name);
    }
}
