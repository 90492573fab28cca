/*
 * Loads the prefab named name from the eft_ bundle, with dependencies from dep_ plus name. Once
 * the prefab is extracted the bundle file is freed. Unload destroys the prefab before the base
 * releases the dependencies.
 */
using UnityEngine;

public class EffectAsset : BundleAsset
{
    private string modelName;
    private GameObject prefab;
    public EffectAsset(AssetManager rmgr, string name) :
        base(rmgr, "eft_" + name, "dep_" + name)
    {
        modelName = name;
    }

    public override UnityEngine.Object GetMainAsset()
    {
        return prefab;
    }

    public override void OnLoadCmp()
    {
        prefab = bundle.LoadAsset<GameObject>(modelName);
        // Unload(false) keeps the prefab alive after the bundle file is freed.
        bundle.Unload(false);
        bundle = null;

        base.OnLoadCmp();
    }

    public override void Unload()
    {
        // Returns without doing anything unless the asset is Loaded, including while an async load
        // is still running.
        if (state != AssetLoadingState.Loaded)
            return;

        if (prefab != null)
        {
            GameObject.DestroyImmediate(prefab, true);
            prefab = null;
        }

        base.Unload();
    }
}
