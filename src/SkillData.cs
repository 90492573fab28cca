/*
 * Holds per-skill tuning records in a serialized list and looks them up by id through a static
 * Singleton that is set in Start. GetData scans the list in order and returns the first record
 * with a matching id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SkillData
{
    public int id;
    public string name;
    public float dis;
    public float speed;
    public float time;
    public float moveDis;
    public string bullet;
}
public class SkillDataComp : MonoBehaviour
{
    public static SkillDataComp Singleton;

    void Start()
    {
        Singleton = this;
    }
    public SkillData GetData(int id)
    {
        foreach (var data in datas)
        {
            if (data.id == id)
            {
                return data;
            }
        }
        // An unmatched id gets a new default record on each call, with id 0 and name and bullet
        // left null.
        return new SkillData() { dis = 1.5f, speed = 3f, time = 0.3f, moveDis = 2 };
    }
    public List<SkillData> datas = new List<SkillData>();
}
