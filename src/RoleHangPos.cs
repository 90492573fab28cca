/*
 * Keeps lookup tables of attachment transforms. staticHang maps the names of a given transform's
 * direct children. hangDict maps a role id to the first descendant of that role whose name starts
 * with "pos", and hangList gathers those transforms without duplicates. FindWeaponPos runs the
 * same search without recording anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleHangPos : MonoBehaviour
{
    public Dictionary<string, Transform> staticHang = new Dictionary<string, Transform>();

    public Dictionary<int, Transform> hangDict = new Dictionary<int, Transform>();

    public List<Transform> hangList = new List<Transform>();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void UpdateRoleStaticPos(Transform trans)
    {
        // Only direct children are read. A repeated name overwrites the earlier entry, and entries
        // from earlier calls are never removed.
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            staticHang[child.name] = child;
        }
    }

    public Transform GetStaticPos(string posName)
    {
        return staticHang.Get(posName);
    }

    public Transform FindPos(int roleId,Transform role)
    {
        if (role == null)
        {
            return null;
        }

        // GetComponentsInChildren includes `role` itself, so the root is checked first, and the
        // first matching name ends the search.
        Transform[] trans = role.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            if (t.name.StartsWith("pos"))
            {
                // Calling this again for the same roleId replaces the dictionary entry, but the
                // earlier transform stays in hangList. With no match, neither collection changes.
                hangDict[roleId] = t;
                if (!hangList.Contains(t))
                {
                    hangList.Add(t);
                }
                return t;
            }
        }

        return null;
    }

    public static Transform FindWeaponPos(int roleId, Transform role)
    {
        if (role == null)
        {
            return null;
        }

        Transform[] trans = role.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            if (t.name.StartsWith("pos"))
            {
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// 更新角色手/背的挂点
    /// </summary>
    /// <param name="weapon"></param>
    public void UpdateHangPos(Transform weapon)
    {
    }

    /// <summary>
    /// 获取手部挂点
    /// </summary>
    /// <returns></returns>
    public Transform GetHangPos()
    {
        // This always returns null.
        return null;
    }
}
