/*
 * Dependency record read from a dependency bundle by BundleAsset. It lists sprite, mesh and clip
 * names, materials with the texture slots to fill, and depCount for async progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DependciesInfo : ScriptableObject
{
    /// <summary>
    /// Material textures
    /// </summary>
    [Serializable]
    public class MaterialTextureInfo
    {
        /// <summary>
        /// Shader texture property passed to Material.SetTexture.
        /// </summary>
        public string attribute;
        /// <summary>
        /// Name handed to TextureAssetManager.Load.
        /// </summary>
        public string texName;
    }

    [Serializable]
    public class MaterialAllTextureInfo
    {
        public UnityEngine.Material material;
        public MaterialTextureInfo[] matTexInfos;
    }

    public List<MaterialAllTextureInfo> allMatDepInfos;
    public List<string> allSpriteDeps;
    public List<string> allMeshDeps;
    public List<string> allAniClipDeps;
    /// <summary>
    /// Used as the async progress total minus one, and not checked against the list lengths.
    /// </summary>
    public int depCount = 0;
}
