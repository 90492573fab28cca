/*
 * Data holder pairing an id and a name with a world position.
 */
using UnityEngine;

public class PosInfo
{
    public int id;
    public string name;
    public Vector3 worldPos;
}
