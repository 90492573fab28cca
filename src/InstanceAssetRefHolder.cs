using UnityEngine;

/// <summary>
/// Put on every object that ResHelper makes: the Resources path it came from, and whether ResHelper
/// has taken it away (callbacks still pending for it then do nothing).
/// </summary>
public class InstanceAssetRefHolder : MonoBehaviour
{
    public string assetName;
    public bool isDestroy;
}
