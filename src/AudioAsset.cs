/*
 * Loads a snd_ bundle, keeps its first AudioClip and frees the bundle file at once. Unload then
 * destroys that clip.
 */
using UnityEngine;

public class AudioAsset : BundleAsset
{
    AudioClip clip = null;

    public AudioAsset(AssetManager rmgr, string name) : base(rmgr, "snd_" + name.toLower() + IOTools.abSuffix, "")
    {

    }

    public AudioClip GetAsset()
    {
        return clip;
    }

    public override void OnLoadCmp()
    {
        // Takes element 0 of all clips, so a bundle with no AudioClip throws here.
        clip = bundle.LoadAllAssets<AudioClip>()[0];
        // Unload(false) frees the bundle file but keeps the loaded clip alive until Unload
        // destroys it.
        bundle.Unload(false);
        bundle = null;

        base.OnLoadCmp();
    }

    public override void Unload()
    {
        // Only a Loaded asset is torn down, and the clip is destroyed after the base releases its
        // references.
        if (state != AssetLoadingState.Loaded)
            return;

        base.Unload();

        if (clip != null)
        {
            GameObject.DestroyImmediate(clip, true);
            clip = null;
        }

        state = AssetLoadingState.Unload;
    }
}
