/*
 * Mesh bundle with the ms_ prefix; the base keeps the bundle itself as main asset.
 */
using UnityEngine;
/// <summary>
/// 不单独记录的AB资源
/// </summary>
public class MeshAsset : BundleAsset
{
    public MeshAsset(AssetManager rmgr, string name) :
        base(rmgr, "ms_" + name, "")
    {

    }
}
