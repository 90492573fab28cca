/*
 * Rebuilds a name-to-transform table of every "pos"-named transform under a weapon, so names from
 * a previous weapon do not survive. When names repeat, the last one found wins, and GetHangPos
 * reads the table by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponHangPos : MonoBehaviour
{
    public Dictionary<string, Transform> hang = new Dictionary<string, Transform>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void UpdateHangPos(Transform trans)
    {
        hang.Clear();
        Transform[] tr = trans.GetComponentsInChildren<Transform>();
        foreach (Transform t in tr)
        {
            if (t.name.StartsWith("pos"))
            {
                hang[t.name] = t;
            }
        }
    }

    public Transform GetHangPos(string posName)
    {
        return hang.Get(posName);
    }
}
