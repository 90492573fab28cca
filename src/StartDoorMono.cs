/*
 * Holds the sub-level index that LevelPassTrigger assigns.
 */
using UnityEngine;

public class StartDoorMono : MonoBehaviour
{
    public int levelIndex = 2;
}
