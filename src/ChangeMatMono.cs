/*
 * Gives a ground mesh the materials of the current environment color setting and reapplies them
 * whenever the ON_CHANGE_ENVCOLOR event fires. With no setting active, it falls back to default
 * materials.
 */
using UnityEngine;
public class ChangeMatMono : MonoBehaviour
{
    [Header("是否翻转")]
    public bool isFlip = false;

    [Header("是否有下侧边边")]
    public bool isHaveSide = true;

    public MeshRenderer render;
    void Start()
    {
        if (render == null) {
            render = GetComponent<MeshRenderer>();
        }

        // Removing before adding keeps the handler from being registered twice if Start runs
        // again.
        EventDispatcher.Singleton.RemoveListener(EventID.ON_CHANGE_ENVCOLOR, OnChangeEnvColor);
        EventDispatcher.Singleton.AddListener(EventID.ON_CHANGE_ENVCOLOR, OnChangeEnvColor);
        SetMat();
    }


    public void SetMat() {
        if (render == null) {
            return;
        }

        // Both paths fall back to fixed default materials while no environment setting is chosen.
        var normalPath = RandomEnvColor.curEnvColorCfg == null ?
          "Mat/dimian_01" : "Mat/" + RandomEnvColor.curEnvColorCfg.ground;

        var sidePath = RandomEnvColor.curEnvColorCfg == null ?
          "Mat/cedimian_01" : "Mat/" + RandomEnvColor.curEnvColorCfg.groundSide;

        // isFlip swaps which material goes in slot 0. For example, with isFlip false and a side,
        // the slots are [ground, groundSide]; with isFlip true they are [groundSide, ground].
        var count = isHaveSide ? 2 : 1;
        var mats = new Material[count];
        mats[0] = Resources.Load<Material>(isFlip ? sidePath : normalPath);

        if (isHaveSide) {
            mats[1] = Resources.Load<Material>(isFlip ? normalPath : sidePath);
        }

        render.materials = mats;
    }


    /// <summary>
    /// Ignores the environment setting and isFlip, and sets a single default material.
    /// </summary>
    public void SetShareMat() {
        var normalMat = Resources.Load<Material>("Mat/dimian_01");
        render.sharedMaterial = normalMat;
    }

    public void OnChangeEnvColor(int evtId, object para) {
        SetMat();
    }

    public void OnDestroy() {
        EventDispatcher.Singleton.RemoveListener(EventID.ON_CHANGE_ENVCOLOR, OnChangeEnvColor);
    }
}
