using UnityEngine;

public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// Puts the object on the named layer, and its whole subtree too when recursive.
    /// </summary>
    public static void SetLayer(this GameObject go, string layerName, bool recursive)
    {
        go.layer = LayerMask.NameToLayer(layerName);
        if (recursive)
        {
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                t.GetChild(i).gameObject.SetLayer(layerName, true);
            }
        }
    }
}
