using UnityEngine;

public class PlayerAddProp : MonoBehaviour {

    private DataComponent dataComp;

    // Use this for initialization
    void Start () {
        dataComp = gameObject.GetOrAddComponent<DataComponent>();

    }

    /// <summary>
    /// The pickup is hidden before the rewards are granted, so a second trigger contact cannot
    /// credit it again.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (dataComp == null)
        {
            Debug.LogError("datacomp can not be null with GameObject:"+other.name);
            return;
        }
        gameObject.SetActive(false);
        foreach(var data in dataComp.datas)
        {
            // For a gold level, the current level id is stored under key 1018 once for each data
            // entry.
            if (PushGameCtr.Singleton.IsGoldLevel())
            {
                GameData.Singleton.SetValue(1018, PushGameCtr.Singleton.curLevelId);
            }
            // Id 5 adds to gold through AddGold; id 6 adds straight to greenCoin. The sound and
            // the fly effect play for every entry, whatever its id.
            if (data.id==5)
            {
                GameData.Singleton.AddGold(data.value1);
            }else if (data.id == 6)
            {
                GameData.Singleton.greenCoin += data.value1;
            }
            AudioHelper.Singleton.Play("sound_eat_gold");
            Tools.SendFlyGoldWorldPos(transform.position, data);
        }

    }
}
