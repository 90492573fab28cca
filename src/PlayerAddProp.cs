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
            // For a gold level, the current level id is stored under EventID.DataGreenCoinLevel once for each data
            // entry.
            if (PushGameCtr.Singleton.IsGoldLevel())
            {
                GameData.Singleton.SetValue(EventID.DataGreenCoinLevel, PushGameCtr.Singleton.curLevelId);
            }
            // PropType.Gold adds to gold through AddGold; PropType.GreenCoin adds straight to greenCoin. The sound and
            // the fly effect play for every entry, whatever its id.
            if (data.id==(int)PropType.Gold)
            {
                GameData.Singleton.AddGold(data.value1);
            }else if (data.id == (int)PropType.GreenCoin)
            {
                GameData.Singleton.greenCoin += data.value1;
            }
            AudioHelper.Singleton.Play("sound_eat_gold");
            Tools.SendFlyGoldWorldPos(transform.position, data);
        }

    }
}
