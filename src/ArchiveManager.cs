/*
 * Keeps string settings in memory and stores them per user in PlayerPrefs as a single JSON entry.
 * Set and Get work on the dictionary. Save stamps a saveTime entry and copies every pair into the
 * serializable KeyValues list, because JsonUtility cannot serialize a Dictionary, then writes it
 * under the user id plus "_allcfg_raw". Load reads that entry back and replaces the whole
 * dictionary, so keys that are not in the saved data are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArchiveManager : SingletonTemplate<ArchiveManager>
{

    private Dictionary<string, string> valuesMap = new Dictionary<string, string>();
    /// <summary>
    /// Reused buffer for Save; it is cleared each time, so repeated saves do not pile up pairs.
    /// </summary>
    private KeyValues tempList = new KeyValues();

    public string Get(string key, string defaultValue = "")
    {
        string value;
        if (valuesMap.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public void Clear()
    {
        this.valuesMap.Clear();
    }

    public void Set(string key, string value)
    {
        // A null value is ignored, so the map never holds null and an existing key keeps its old
        // value.
        if (value == null)
        {
            return;
        }
        if (valuesMap.ContainsKey(key))
        {
            valuesMap[key] = value;
        }
        else
        {
            valuesMap.Add(key, value);
        }
    }

    public void Save(string userId)
    {
        // Whole seconds since 1970-1-1 as a decimal string; Convert.ToInt64 rounds to nearest, so
        // 90.7 elapsed seconds is stored as "91".
        string saveTime = System.Convert.ToInt64(System.DateTime.UtcNow.Subtract(System.DateTime.Parse("1970-1-1")).TotalSeconds).ToString();
        this.Set("saveTime", saveTime);

        tempList.list.Clear();
        foreach (var item in valuesMap)
        {
            tempList.list.Add(new KeyValuePair() { key = item.Key, value = item.Value });
        }

        string json = JsonUtility.ToJson(tempList);
        PlayerPrefs.SetString(userId + "_allcfg_raw", json);
        PlayerPrefs.Save();

    }

    public void Load(string userId)
    {
        string allcfg_raw = userId + "_allcfg_raw";
        // With no saved entry, the values already in memory are left untouched.
        if (!PlayerPrefs.HasKey(allcfg_raw))
        {
            return;
        }
        string json = PlayerPrefs.GetString(allcfg_raw);
        parseData(json);
    }

    private bool parseData(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return false;
        }

        KeyValues kv = JsonUtility.FromJson<KeyValues>(json);
        // Clearing happens only after non-empty JSON is parsed, so an empty saved string also
        // keeps the current values.
        valuesMap.Clear();
        foreach (var item in kv.list)
        {
            // Indexer assignment lets a later duplicate key in the saved list overwrite an earlier
            // one instead of throwing.
            valuesMap[item.key] = item.value;
        }


        return true;
    }

    [System.Serializable]
    public class KeyValuePair
    {
        public string key;
        public string value;
    }

    [System.Serializable]
    public class KeyValues
    {
        public List<KeyValuePair> list = new List<KeyValuePair>();
    }

}
