/*
 * Base for assets stored in asset bundles: it tracks a load state, a main bundle and an optional
 * dependency bundle. A caller loads either at once with Load or over several frames with
 * AsyncLoad, which runs asyncLoadCoroutine through CoroutineManager. When a dependency bundle
 * exists, its DependciesInfo record lists sprites, textures, meshes and clips to load through
 * their manager singletons. Each of these is referenced with AddRef and kept in refAssets, so
 * failure or Unload can release them. When loading completes, OnLoadCmp fires the queued callbacks
 * once. Subclasses override OnLoadCmp and GetMainAsset to pull their object out of the bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BundleAsset
{
    /// <summary>
    /// Manager passed at construction and handed back by GetCreator.
    /// </summary>
    protected AssetManager creator = null;
    /// <summary>
    /// Moves Unload -&gt; Loading (async path only) -&gt; Loaded. AddRef and RemoveRef do nothing
    /// while it is Unload.
    /// </summary>
    protected AssetLoadingState state = AssetLoadingState.Unload;

    public string bundleName;
    public string depBundleName;
    public AssetBundle bundle = null;
    public AssetBundle depBundle = null;

    /// <summary>
    /// Kept at zero or above, and reset to zero after every completed load and on Unload.
    /// </summary>
    protected long refCount = 0;

    /// <summary>
    /// Id returned by CoroutineManager.AddCoroutine, and -1 when no coroutine is tracked. Load uses
    /// it to cancel a pending async load.
    /// </summary>
    protected long asyncCoroId = -1;
    /// <summary>
    /// Each entry received exactly one AddRef when added, and it gets one RemoveRef on load failure
    /// or Unload. Duplicate names therefore give duplicate entries, which stay balanced.
    /// </summary>
    protected List<BundleAsset> refAssets = new List<BundleAsset>();

    public virtual long ReferenceCount
    {
        get
        {
            return refCount;
        }
    }

    /// <summary>
    /// Names are stored without IOTools.abSuffix, which is appended at every load call.
    /// </summary>
    public BundleAsset(AssetManager resMgr = null, string bundleName = "", string depBundleName = "")
    {
        creator = resMgr;
        this.bundleName = bundleName;
        this.depBundleName = depBundleName;
    }

    /// <summary>
    /// The base returns the bundle itself. OnLoadCmp passes this value to object callbacks, so
    /// subclasses that unload their bundle override it.
    /// </summary>
    public virtual UnityEngine.Object GetMainAsset()
    {
        return bundle;
    }

    /// <summary>
    /// Uses the update directory when IOTools reports the bundle there, and the package path
    /// otherwise. An offsetLen of 0 loads the whole file. Any other value is passed to LoadFromFile
    /// as the byte offset, with a CRC of 0. On failure it logs the path and returns null.
    /// </summary>
    public static AssetBundle LoadBundle(string bundleName, ulong offsetLen = 0)
    {
        AssetBundle ab = null;
        string res_path = "";
        if (IOTools.IsResInUpdateDir(bundleName))
        {
            res_path = IOTools.getUpdateResPath(bundleName);

            if (offsetLen == 0)
            {
                ab = AssetBundle.LoadFromFile(res_path);
            }
            else
            {
                ab = AssetBundle.LoadFromFile(res_path, 0, offsetLen);
            }
        }
        else
        {
            res_path = IOTools.GetPackageResPath(bundleName);
            if (offsetLen == 0)
            {
                ab = AssetBundle.LoadFromFile(res_path);
            }
            else
            {
                ab = AssetBundle.LoadFromFile(res_path, 0, offsetLen);
            }
        }

        if (ab == null)
            Debug.LogError("Load bundle error：" + res_path);

        return ab;
    }

    /// <summary>
    /// Returns null on non-Android platforms when the package file does not exist.
    /// asyncLoadCoroutine treats a null request as a failed load.
    /// </summary>
    protected static AssetBundleCreateRequest asyncLoadBundle(string name)
    {
        AssetBundleCreateRequest req = null;
        if (IOTools.IsResInUpdateDir(name))
        {
            req = AssetBundle.LoadFromFileAsync(IOTools.getUpdateResPath(name));
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                req = AssetBundle.LoadFromFileAsync(IOTools.GetPackageResPath(name));
            }
            else
            {
                string path = IOTools.GetPackageResPath(name);
                if (System.IO.File.Exists(path))
                {
                    req = AssetBundle.LoadFromFileAsync(path);
                }
            } 
        }

        return req;
    }

    // Load the asset at sync mode.
    public virtual void Load()
    {
        // Cancels a pending async load and loads here instead. If the load stopped after the
        // dependencies but before the main bundle, the dependency references taken so far are released.
        if (state == AssetLoadingState.Loading)
        {
            // Removing the coroutine stops it before it reaches its own completion or failure
            // handling, so this method has to do that cleanup itself.
            CoroutineManager.Singleton.RemoveCoroutine(asyncCoroId);
            asyncCoroId = -1;
            if (bundle == null && depBundle != null)
            {
                for (int i = 0; i < refAssets.Count; i++)
                {
                    refAssets[i].RemoveRef();
                }

                refAssets.Clear();
            }
            state = AssetLoadingState.Unload;
        }

        if (state == AssetLoadingState.Unload)
        {
            // A dependency bundle left over from an interrupted async load is reused rather than
            // loaded again.
            if (!string.IsNullOrEmpty(depBundleName) && depBundle == null)
            {
                depBundle = LoadBundle(depBundleName + IOTools.abSuffix);
            }

            if (depBundle != null)
            {
                LoadDeps();
            }

            if (bundle == null)
            {
                bundle = LoadBundle(bundleName + IOTools.abSuffix);
            }

            // On failure, pending callbacks are dropped without being invoked, the dependency
            // references are released and the state returns to Unload, so a later call can retry.
            if (bundle == null)
            {
                // Reset the callbacks.
                onLoadCmpAssetCall = null;
                onLoadCmpObjectCall = null;
                for (int i = 0; i < refAssets.Count; i++)
                {
                    refAssets[i].RemoveRef();
                }
                refAssets.Clear();

                state = AssetLoadingState.Unload;
                return;
            }

            // Callbacks run while state is still Unload, so an AddRef made from inside a callback
            // is ignored. refCount is then zeroed anyway.
            OnLoadCmp();

            state = AssetLoadingState.Loaded;
            refCount = 0;
        }
    }

    /// <summary>
    /// Loads every material first so the Material objects named in DependciesInfo are in memory
    /// before textures are assigned to them. The record's asset name equals depBundleName.
    /// </summary>
    protected void LoadDeps()
    {
        depBundle.LoadAllAssets<Material>();

        DependciesInfo dependciesInfo = depBundle.LoadAsset<DependciesInfo>(depBundleName);
        // The reference list is rebuilt from this record alone.
        refAssets.Clear();

        // Sprite dependcies.
        if (dependciesInfo.allSpriteDeps != null)
        {
            int len = dependciesInfo.allSpriteDeps.Count;
            for (int i = 0; i < len; i++)
            {
                // Each sprite is loaded through its manager and referenced once for this asset.
                BundleAsset spriteRes = SpriteAssetManager.Singleton.Load(dependciesInfo.allSpriteDeps[i]);
                spriteRes.AddRef();
                refAssets.Add(spriteRes);
            }
        }

        // Material dependcies.
        if (dependciesInfo.allMatDepInfos != null)
        {
            int len = dependciesInfo.allMatDepInfos.Count;
            for (int i = 0; i < len; i++)
            {
                DependciesInfo.MaterialAllTextureInfo matTexs = dependciesInfo.allMatDepInfos[i];

                Material mat = matTexs.material;

                // Each slot names a shader property and a texture. A texture whose main asset is
                // not a Texture is skipped and gets no reference.
                for (int j = 0; j < matTexs.matTexInfos.Length; j++)
                {
                    TextureAsset textureRes = TextureAssetManager.Singleton.Load(matTexs.matTexInfos[j].texName);
                    Texture texture = textureRes.GetMainAsset() as Texture;
                    if (texture != null)
                    {
                        mat.SetTexture(matTexs.matTexInfos[j].attribute, texture);
                        textureRes.AddRef();

                        refAssets.Add(textureRes);
                    }
                }
            }
        }

        // Mesh dependcies.
        if (dependciesInfo.allMeshDeps != null)
        {
            int len = dependciesInfo.allMeshDeps.Count;
            for (int i = 0; i < len; i++)
            {
                // Meshes are loaded and referenced the same way as sprites.
                BundleAsset msRes = MeshAssetManager.Singleton.Load(dependciesInfo.allMeshDeps[i]);
                msRes.AddRef();
                refAssets.Add(msRes);
            }
        }

        // Animation clips.
        if (dependciesInfo.allAniClipDeps != null)
        {
            int len = dependciesInfo.allAniClipDeps.Count;
            for (int i = 0; i < len; i++)
            {
                // Animation clips are loaded and referenced the same way as sprites.
                BundleAsset aniRes = AnimationClipAssetManager.Singleton.Load(dependciesInfo.allAniClipDeps[i]);
                aniRes.AddRef();
                refAssets.Add(aniRes);
            }
        }
    }

    /// <summary>
    /// Progress counters used only by the async path. The total counts the dependencies plus one
    /// for the main bundle.
    /// </summary>
    protected int needLoadTotalCount;
    protected int curLoadCount;
    /// <summary>
    /// Reports the clamped fraction done. For example, with depCount 3 the total is 4, and after
    /// two steps it reports 2/4 = 0.5. The clamp keeps the value at 1 if more steps arrive than
    /// depCount predicted.
    /// </summary>
    private void UpdateAsyncLoadProcess(int add)
    {
        curLoadCount += add;
        float process = (curLoadCount * 1.0f / needLoadTotalCount);
        process = Mathf.Min(1.0f, process);
        if (asyncLoadProcess != null)
            asyncLoadProcess(process);
    }

    public AssetLoadingState ResState;

    /// <summary>
    /// Matches LoadDeps, but yields one frame after each dependency and advances progress, so the
    /// work spreads across frames.
    /// </summary>
    protected System.Collections.IEnumerator AsyncLoadDeps()
    {
        depBundle.LoadAllAssets<UnityEngine.Material>();

        DependciesInfo dependciesInfo = depBundle.LoadAsset<DependciesInfo>(depBundleName);
        refAssets.Clear();

        // The extra 1 is the main bundle, counted when the coroutine finishes.
        needLoadTotalCount = dependciesInfo.depCount + 1;

        // Sprite dependcies.
        if (dependciesInfo.allSpriteDeps != null)
        {
            int len = dependciesInfo.allSpriteDeps.Count;
            for (int i = 0; i < len; i++)
            {
                BundleAsset spriteRes = SpriteAssetManager.Singleton.Load(dependciesInfo.allSpriteDeps[i]);
                spriteRes.AddRef();
                refAssets.Add(spriteRes);

                UpdateAsyncLoadProcess(1);
                yield return null;
            }
        }

        // Material dependcies.
        if (dependciesInfo.allMatDepInfos != null)
        {
            int len = dependciesInfo.allMatDepInfos.Count;
            for (int i = 0; i < len; i++)
            {
                DependciesInfo.MaterialAllTextureInfo matTexs = dependciesInfo.allMatDepInfos[i];

                UnityEngine.Material mat = matTexs.material;

                for (int j = 0; j < matTexs.matTexInfos.Length; j++)
                {
                    TextureAsset textureRes = TextureAssetManager.Singleton.Load(matTexs.matTexInfos[j].texName);
                    Texture texture = textureRes.GetMainAsset() as Texture;
                    if (texture != null)
                    {
                        mat.SetTexture(matTexs.matTexInfos[j].attribute, texture);
                        textureRes.AddRef();

                        refAssets.Add(textureRes);

                        UpdateAsyncLoadProcess(1);
                        // Skipped textures neither advance progress nor yield a frame.
                        yield return null;
                    }
                }
            }
        }

        // Mesh dependcies.
        if (dependciesInfo.allMeshDeps != null)
        {
            int len = dependciesInfo.allMeshDeps.Count;
            for (int i = 0; i < len; i++)
            {
                BundleAsset msRes = MeshAssetManager.Singleton.Load(dependciesInfo.allMeshDeps[i]);
                msRes.AddRef();
                refAssets.Add(msRes);

                UpdateAsyncLoadProcess(1);
                yield return null;
            }
        }

        // Animation clips.
        if (dependciesInfo.allAniClipDeps != null)
        {
            int len = dependciesInfo.allAniClipDeps.Count;
            for (int i = 0; i < len; i++)
            {
                BundleAsset aniClip = AnimationClipAssetManager.Singleton.Load(dependciesInfo.allAniClipDeps[i]);
                aniClip.AddRef();
                refAssets.Add(aniClip);

                UpdateAsyncLoadProcess(1);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Asset callbacks fire before object callbacks. Each set is cleared after it fires, so a later
    /// AsyncLoad call triggers only the callbacks it adds.
    /// </summary>
    public virtual void OnLoadCmp()
    {
        if (onLoadCmpAssetCall != null)
        {
            onLoadCmpAssetCall(this);
            onLoadCmpAssetCall = null;
        }

        if (onLoadCmpObjectCall != null)
        {
            onLoadCmpObjectCall(GetMainAsset());
            onLoadCmpObjectCall = null;
        }
    }
    /// <summary>
    /// Multicast delegates built up by the AsyncLoad overloads until the next OnLoadCmp or a failed
    /// load.
    /// </summary>
    protected Action<BundleAsset> onLoadCmpAssetCall;
    protected Action<UnityEngine.Object> onLoadCmpObjectCall;


    protected Action<float> asyncLoadProcess;

    /// <summary>
    /// Queues the callback, then starts the coroutine if the asset is unloaded, or fires at once if
    /// it is loaded. While Loading it only queues, and the running coroutine fires it on
    /// completion.
    /// </summary>
    public virtual void AsyncLoad(Action<UnityEngine.Object> cmpCall)
    {
        if (cmpCall != null)
        {
            if (onLoadCmpObjectCall == null)
                onLoadCmpObjectCall = cmpCall;
            else
                onLoadCmpObjectCall += cmpCall;
        }

        if (state == AssetLoadingState.Unload)
        {
            // Keeps the id so a sync Load can cancel this coroutine.
            asyncCoroId = CoroutineManager.Singleton.AddCoroutine(asyncLoadCoroutine());
        }
        else if (state == AssetLoadingState.Loaded)
        {
            OnLoadCmp();
        }
    }

    /// <summary>
    /// Same as the object overload, except the callback receives this asset instead of its main
    /// object.
    /// </summary>
    public virtual void AsyncLoad(Action<BundleAsset> cmpCall)
    {
        if (cmpCall != null)
        {
            if (onLoadCmpAssetCall == null)
                onLoadCmpAssetCall = cmpCall;
            else
                onLoadCmpAssetCall += cmpCall;
        }

        if (state == AssetLoadingState.Unload)
        {
            asyncCoroId = CoroutineManager.Singleton.AddCoroutine(asyncLoadCoroutine());
        }
        else if (state == AssetLoadingState.Loaded)
        {
            OnLoadCmp();
        }
    }

    /// <summary>
    /// The state check stops a second coroutine from loading over a first. The dependency bundle is
    /// opened synchronously, while the dependencies and the main bundle load across frames.
    /// </summary>
    protected IEnumerator asyncLoadCoroutine()
    {
        if (state == AssetLoadingState.Unload)
        {
            state = AssetLoadingState.Loading;

            needLoadTotalCount = 1;
            curLoadCount = 0;

            if (!string.IsNullOrEmpty(depBundleName) && depBundle == null)
            {
                depBundle = LoadBundle(depBundleName + IOTools.abSuffix);
            }

            if (depBundle != null)
            {
                yield return AsyncLoadDeps();
            }

            AssetBundleCreateRequest req = asyncLoadBundle(bundleName + IOTools.abSuffix);
            // A null request yields a single frame and then falls into the failure branch below.
            yield return req;

            // On failure the pending callbacks are dropped without being called, and the state
            // returns to Unload so a later call can retry.
            if (req == null || req.assetBundle == null)
            {
                Debug.LogError("加载bundle出错:" + bundleName + IOTools.abSuffix);
                // Reset the callbacks and release the dependency references.
                onLoadCmpAssetCall = null;
                onLoadCmpObjectCall = null;
                for (int i = 0; i < refAssets.Count; i++)
                {
                    refAssets[i].RemoveRef();
                }
                refAssets.Clear();

                state = AssetLoadingState.Unload;
                yield break;
            }

            // Progress reaches 1 here at the earliest, because this step is the "+1" in the total.
            bundle = req.assetBundle;
            UpdateAsyncLoadProcess(1);

            OnLoadCmp();

            state = AssetLoadingState.Loaded;
            refCount = 0;
        }
    }

    /// <summary>
    /// Unload(true) also destroys the objects loaded from each bundle. Subclasses already cleared
    /// bundle in OnLoadCmp, so for them this releases only the dependency bundle and the
    /// references.
    /// </summary>
    public virtual void Unload()
    {
        if (depBundle != null)
        {
            depBundle.Unload(true);
            depBundle = null;
        }

        if (bundle != null)
        {
            bundle.Unload(true);
            bundle = null;
        }

        for (int i = 0; i < refAssets.Count; i++)
        {
            refAssets[i].RemoveRef();
        }

        refAssets.Clear();

        state = AssetLoadingState.Unload;
        refCount = 0;
    }

    public AssetManager GetCreator()
    {
        return creator;
    }

    /// <summary>
    /// Ignored while unloaded. A count that has gone negative is lifted to 0 before the increment.
    /// </summary>
    public virtual void AddRef()
    {
        if (state == AssetLoadingState.Unload)
            return;

        if (refCount <= 0)
            refCount = 0;

        ++refCount;
    }

    /// <summary>
    /// The count stops at zero. Reaching zero here does not unload anything.
    /// </summary>
    public virtual void RemoveRef()
    {
        if (state == AssetLoadingState.Unload)
            return;

        --refCount;
        if (refCount <= 0)
            refCount = 0;
    }
}
