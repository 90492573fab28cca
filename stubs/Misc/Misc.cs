// Stand-in for the Vibration plugin (the bare type that src names) and the Unity Logs Viewer's Reporter (logs only, draws nothing).
using UnityEngine;

/// <summary>src only names the type (RoleAnim.cs aliases it); no member is called.</summary>
public static class Vibration
{
}

public class Reporter : MonoBehaviour
{
    bool logged;

    /// <summary>The logs viewer has no screen here; says so once.</summary>
    public void OnGUIDraw()
    {
        if (!logged)
        {
            logged = true;
            Debug.Log("[Reporter] logs viewer: drawn to stdout only");
        }
    }
}
