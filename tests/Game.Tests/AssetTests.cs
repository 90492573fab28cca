using Xunit;

// Bundle assets (BundleAsset): the load state across sync and async loads. No bundle file is found here, so every load
// fails and the asset goes back to Unload, ready for a retry.
public class AssetTests
{
    class Probe : BundleAsset
    {
        public Probe() : base(null, "probe") { }
        public AssetLoadingState State { get { return state; } }
    }

    [Fact]
    public void ASyncLoadDuringAnAsyncLoadLoadsAtOnce()
    {
        Probe asset = new Probe();
        asset.AsyncLoad((BundleAsset a) => { });
        Assert.Equal(AssetLoadingState.Loading, asset.State);
        // The async load is cancelled and the load runs here: it is tried (and fails), not skipped as still loading.
        asset.Load();
        Assert.Equal(AssetLoadingState.Unload, asset.State);
    }
}
