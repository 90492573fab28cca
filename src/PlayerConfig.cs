using UnityEngine;

/// <summary>
/// Per-character settings; the die effect name is looked up as a resource by name.
/// </summary>
public class PlayerConfig : MonoBehaviour
{
    [Tooltip("角色死亡特效")]
    public string dieEftName = "effect_die_01";

    // Start is called before the first frame update
    public void Start()
    {
    }
}
