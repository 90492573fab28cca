/*
 * Loads adorn definitions from the game data table and places adorn models under marker
 * transforms. It either spawns a random adorn at each child of a root or shows and hides the child
 * markers that are already there. Both paths register the root in adornRootDict by instance ID, so
 * a root handled once is skipped until ClearAdorns or HideAdorns empties that dictionary. Each
 * placement first tests a box at the marker with Physics.CheckBox, and the adorn is spawned or
 * shown only when no collider overlaps it.
 */
using Data.Beans;
using Data.Containers;
using System.Collections.Generic;
using UnityEngine;

public class AdornManager : SingletonTemplate<AdornManager>
{
    /// <summary>
    /// Cached definitions. GetRandomAdorn and the name lookup read from this list, so Init (through
    /// UpdateAdorns) has to run first.
    /// </summary>
    public List<t_adornBean> list = new List<t_adornBean>();
    public List<GameObject> adorns = new List<GameObject>();
    /// <summary>
    /// Roots already handled, keyed by Transform instance ID. GenAdornByRoot, HandleAdornByRoot and
    /// HideAdorns share it, so a root processed by one of them is also skipped by the other.
    /// </summary>
    public Dictionary<int, GameObject> adornRootDict = new Dictionary<int, GameObject>();
    public void Init()
    {
        UpdateAdorns(1);
    }

    public void UpdateAdorns(int level)
    {
        // Replaces the cached list with the table's full list.
        List<t_adornBean> beans = GameDataManager.Instance.t_adornContainer.getList();
        list = beans;
    }

    public t_adornBean GetRandomAdorn()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to Count-1. The list must not be empty.
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public void GenAdornByRoot(Transform adornRoot)
    {
        if (adornRoot == null)
        {
            return;
        }
        int id = adornRoot.GetInstanceID();
        if (adornRootDict.ContainsKey(id))
        {
            return;
        }
        // Registered before the children are filled, so a second call for the same root returns
        // early.
        adornRootDict.Add(id, adornRoot.gameObject);
        for (int i = 0; i < adornRoot.childCount; i++)
        {
            GenAdornAtPos(adornRoot.GetChild(i));
        }
    }

    public void GenAdornAtPos(Transform posTs)
    {
        if (posTs == null)
        {
            return;
        }
        t_adornBean bean = GetRandomAdorn();
        if (bean == null)
        {
            return;
        }
        // Half extents are half of bean.x and bean.y horizontally and a fixed 2 vertically. For
        // example, x 4 and y 2 test a box 4 wide, 4 tall and 2 deep centred on the marker.
        bool isHave = Physics.CheckBox(posTs.position, new Vector3(bean.x * 0.5f, 2, bean.y * 0.5f), Quaternion.identity);
        Debug.LogError("isHave:" + isHave + " pos;" + posTs.position+" name;"+posTs.name);
        if (!isHave)
        {
            // The model is created at the marker's world position with no parent passed.
            GameObject adornGo = ResHelper.CreateModel("Adorn/" + bean.name, posTs.position, null, true);
            adorns.Add(adornGo);
        }
    }

    public void ClearAdorns()
    {
        foreach (GameObject go in adorns)
        {
            ResHelper.DestroyGameObjectNoRef(go, true);
        }
        adorns.Clear();
        // Emptying the registry lets the same roots be filled again later.
        adornRootDict.Clear();
    }

    public void HandleAdornByRoot(Transform adornRoot)
    {
        if (adornRoot == null)
        {
            return;
        }
        int id = adornRoot.GetInstanceID();
        if (adornRootDict.ContainsKey(id))
        {
            return;
        }
        adornRootDict.Add(id, adornRoot.gameObject);
        for (int i = 0; i < adornRoot.childCount; i++)
        {
            HandleAdornVisble(adornRoot.GetChild(i));
        }
    }

    public t_adornBean GetAdornbean(string name)
    {
        // Linear search by name that returns the first match, or null when there is none.
        foreach (t_adornBean bean in list)
        {
            if (bean.name == name)
            {
                return bean;
            }
        }
        return null;
    }

    public t_adornBean GetAdornbean(int id)
    {
        return GameDataManager.Instance.t_adornContainer.GetBean(id);
    }

    public void HandleAdornVisble(Transform posTs)
    {
        if (posTs == null)
        {
            return;
        }
        // The adorn id comes from the first data entry on the marker. Markers without data are
        // left unchanged.
        DataComponent dataComp = posTs.GetComponent<DataComponent>();
        if (dataComp == null || dataComp.datas == null || dataComp.datas.Count <= 0)
        {
            return;
        }
        t_adornBean bean = GetAdornbean(dataComp.datas[0].id);
        if (bean == null)
        {
            return;
        }
        bool isHave = Physics.CheckBox(posTs.position, new Vector3(bean.x * 0.5f, 2, bean.y * 0.5f), Quaternion.identity);
        // The marker stays visible only when its adorn footprint is free, using the same box test
        // as GenAdornAtPos.
        posTs.gameObject.SetActive(!isHave);
    }

    public void HideAdorns()
    {
        foreach (GameObject root in adornRootDict.Values)
        {
            if (root != null)
            {
                for (int i = 0; i < root.transform.childCount; i++)
                {
                    root.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        // The roots are forgotten after being hidden, so a later HandleAdornByRoot call on them
        // evaluates visibility again.
        adornRootDict.Clear();
    }
}
