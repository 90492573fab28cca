/*
 * Keeps this object's renderer on the lava material for the current environment color config: Mat/
 * plus the config's lava name, or Mat/rongyan_01 when no config is set. Start applies it and
 * listens for ENV_COLOR_CHANGE, removing any earlier listener first so it registers once;
 * OnDestroy unregisters it.
 */
using UnityEngine;

public class LavaChangeMat : MonoBehaviour
{
    public MeshRenderer render;

    // Start is called before the first frame update
    void Start()
    {
        if(render == null)
        {
            render = GetComponent<MeshRenderer>();
        }
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener((int)EVENT.ENV_COLOR_CHANGE, OnChangeEnvColor);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener((int)EVENT.ENV_COLOR_CHANGE, OnChangeEnvColor);

        SetShareMat();
    }

    public void SetMat()
    {
        if (render == null)
        {
            return;
        }

        Material[] mats = new Material[2];
        mats[0] = Resources.Load<Material>("Mat/rongyan_01");
        mats[1] = Resources.Load<Material>("Mat/rongyan_01");
        render.materials = mats;
    }

    public void SetShareMat()
    {
        var mat = Resources.Load<Material>(RandomEnvColor.curEnvColorCfg == null ? "Mat/rongyan_01" : "Mat/"+ RandomEnvColor.curEnvColorCfg.lava);
        render.sharedMaterial = mat;
    }

    public void OnChangeEnvColor(int evtId, object para)
    {
        SetShareMat();
    }

    public void OnDestroy()
    {
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener((int)EVENT.ENV_COLOR_CHANGE, OnChangeEnvColor);
    }
}
