/*
 * A MonoBehaviour that keeps a list of id-keyed records, each with an int slot and a double slot.
 * Setters update the first record with a matching id or append a new one. Getters return -1 when
 * no record has the id. Every lookup is a linear scan of the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataComponent : MonoBehaviour
{
    //可带入的数据等
    public List<Data> datas = new List<Data>(); //每一个值都有对应的id

    //设置int型值给Data(会自动判断是否已含有键id)
    public void SetIntData(int id, int value)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].id == id)
            {
                datas[i].value1 = value;  
                return;
            }
        }
        // No match was found, so a new record is appended; its value2 stays 0 until SetFloatData
        // is called with the same id.
        Data data = new Data();
        data.id = id;
        data.value1 = value;
        datas.Add(data);
    }

    public void SetFloatData(int id, double value)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].id == id)
            {
                datas[i].value2 = value;
                return;
            }
        }
        Data data = new Data();
        data.id = id;
        data.value2 = value;
        datas.Add(data);
    }

    //获取int型值（没有则返回-1）（会自动判断是否已含有键id)
    public int GetIntData(int id)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].id == id)
            {
                return datas[i].value1;
            }
        }
        // A stored value of -1 looks the same as a missing id to the caller.
        return -1;               
    }

    public double GetFloatData(int id)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].id == id)
            {
                return datas[i].value2;
            }
        }
        return -1;
    }

    /// <summary>
    /// Serializable lets Unity show and save the records in the Inspector as part of the datas
    /// list.
    /// </summary>
    [Serializable]
    public class Data
    {
        public int id;
        public int value1;
        public double value2;
        public string desc;
    }

}
