/*
 * Names an animation-clip bundle with the c_ prefix and no dependency bundle.
 */
using UnityEngine;

public class AnimationClipAsset : BundleAsset
{
    public AnimationClipAsset(AssetManager rmgr, string name) :
        base(rmgr, "c_" + name, "")
    {

    }
}
