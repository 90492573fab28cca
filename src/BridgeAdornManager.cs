/*
 * Each time the object is enabled, it replaces its decoration model with the one named by the
 * current level's config row. When the level id has no row, it picks a random row instead.
 */
using UnityEngine;
using Data.Beans;
using Data.Containers;
using DG.Tweening;

public class BridgeAdornManager : MonoBehaviour
{
    GameObject adorn;
    // Start is called before the first frame update
    public void Start()
    {
        
    }

    public void OnEnable()
    {
        // Destroys the previous model first, so repeated enabling does not stack decorations.
        if (adorn != null)
        {
            ResHelper.DestroyGameObject(ref adorn, true);
        }
        var level = PushGameCtr.Singleton.curLevelId;
        Data.Beans.t_levelBean bean = GetLevelBean(level);
        if (bean != null)
        {
            // The model path is "Adorn/" plus the row's bridgeAdornModel, spawned at the origin
            // under this transform.
            adorn = ResHelper.CreateModel("Adorn/" + bean.bridgeAdornModel, Vector3.zero, transform, true);
        }
    }

    public t_levelBean GetLevelBean(int level)
    {
        // When the lookup yields null, a random row is substituted, so a level id beyond the table
        // still gets a decoration.
        var bean = GameDataManager.Instance.t_levelContainer.GetBean(level);
        if (bean == null)
        {
            bean = GetRandomLevel();
        }
        return bean;
    }

    public Data.Beans.t_levelBean GetRandomLevel()
    {
        var count = GameDataManager.Instance.t_levelContainer.getList().Count;
        var rendomId = Random.Range(1, count);
        return GameDataManager.Instance.t_levelContainer.GetBean(rendomId);
    }
}
