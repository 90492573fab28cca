/*
 * Sprite bundle with the sp_ prefix; the base keeps the bundle itself as main asset.
 */
using UnityEngine;
/// <summary>
/// 不单独记录的AB资源
/// </summary>
public class SpriteAsset : BundleAsset
{
    public SpriteAsset(AssetManager rmgr, string name) :
        base(rmgr, "sp_" + name, "")
    {

    }
}
