/*
 * While the player touches this collider, the player gets a safe-area target whose X is kept
 * aligned with the player every frame. When contact ends, the player's target is cleared.
 */
using UnityEngine;

public class SafeAreaTrigger : MonoBehaviour
{
    public Transform safeAreaTarget;
    /// <summary>
    /// Set when the player enters and cleared when the player leaves; Update does nothing while it
    /// is false.
    /// </summary>
    bool isFollow;
    // Start is called before the first frame update
    void Start()
    {
        if (safeAreaTarget == null)
        {
            // Falls back to a direct child named safeAreaTarget. Find with a plain name does not
            // search deeper.
            safeAreaTarget = transform.Find("safeAreaTarget");
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        Debug.LogError("safe area triggeer");
        Player player = collision.transform.GetComponent<Player>();
        if (player != null)
        {
            isFollow = true;
            player.SetSafeAreaTarget(safeAreaTarget, true);
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        Player player = collision.transform.GetComponent<Player>();
        if (player != null)
        {
            isFollow = false;
            player.SetSafeAreaTarget(null, false);
        }
    }

    public void Update()
    {
        if (!isFollow)
        {
            return;
        }
        if (safeAreaTarget == null)
        {
            return;
        }
        // Only X follows the player; Y and Z stay where the target was placed.
        safeAreaTarget.LeanSetPosX(Player.Singleton.transform.position.x);
    }
}
