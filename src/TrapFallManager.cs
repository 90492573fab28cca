/*
 * Switches a referenced collider between fall and solid modes. EnableFall only makes a
 * MeshCollider convex. DisableFall also clears isTrigger and makes a MeshCollider non-convex, and
 * other collider types get only the isTrigger change.
 */
using UnityEngine;

public class TrapFallManager : MonoBehaviour
{
    public Collider col;
    void Start()
    {

    }
    public void EnableFall()
    {
        if (col != null)
        {

            MeshCollider meshColider = col as MeshCollider;
            if (meshColider != null)
            {
                meshColider.convex = true;
            }
        }
    }
    public void DisableFall()
    {
        if (col != null)
        {
            col.isTrigger = false;
            MeshCollider meshColider = col as MeshCollider;
            if (meshColider != null)
            {
                meshColider.convex = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
