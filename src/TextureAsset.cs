/*
 * Loads a texture from its t_ bundle, keeps the texture and frees the bundle file. GetMainAsset
 * returns the texture, which LoadDeps assigns to materials, and Unload destroys it.
 */
using UnityEngine;

public class TextureAsset : BundleAsset
{
    private Texture texture;
    private string textureName;

    public TextureAsset(AssetManager rmgr, string name) :
        base(rmgr, "t_" + name, "")
    {
        textureName = name;
    }

    public override UnityEngine.Object GetMainAsset()
    {
        return texture;
    }

    public override void OnLoadCmp()
    {
        // The asset inside the bundle has the name without the t_ prefix.
        texture = bundle.LoadAsset<Texture>(textureName);
        bundle.Unload(false);
        bundle = null;
    }

    public override void Unload()
    {
        if (state != AssetLoadingState.Loaded)
            return;

        if (texture != null)
        {
            GameObject.DestroyImmediate(texture, true);
            texture = null;
        }

        base.Unload();
    }
}
