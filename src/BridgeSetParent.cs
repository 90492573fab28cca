/*
 * Makes bodies that touch this bridge ride with it by reparenting them under it, and hands them
 * back when contact ends. The dict maps each body's instance id to the parent it should return to.
 * It is filled on enter and consumed on exit. Enemies also get their on-bridge flag switched, and
 * a body with no stored parent is destroyed on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class BridgeSetParent : MonoBehaviour
{
    public Dictionary<int, Transform> dict = new Dictionary<int, Transform>();
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        Enemy enemy = collision.transform.GetComponent<Enemy>();
        // Dead enemies are ignored. A living enemy with isInXifu set is still recorded, but it
        // keeps its current parent and its on-bridge flag.
        if (enemy != null && !enemy.IsDead())
        {
            int id = enemy.transform.GetInstanceID();
            dict.AddIfNotExist(id, enemy.originParent);
            if (!enemy.isInXifu)
            {
                enemy.transform.SetParent(transform);
                enemy.SetIsOnBridge(true);
            }
            return;
        }

        Player player = collision.transform.GetComponent<Player>();

        if (player != null)
        {
            int id = player.transform.GetInstanceID();
            dict.AddIfNotExist(id, player.originParent);
            player.transform.SetParent(transform);
            return;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Only bodies whose id was recorded on enter are handled, so anything the enter handler
        // skipped is left alone.
        int id = collision.transform.GetInstanceID(); 
        if (dict.ContainsKey(id))
        {
            Enemy enemy = collision.transform.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemy.SetIsOnBridge(false);
            }

            Transform parent = dict.Get(id);
            if (parent != null)
            {
                // Hands the body back only while it sits directly under this bridge, or under an
                // object with no BridgeSetParent. If another bridge has taken it over, it stays
                // there, but its scale is still reset and its entry removed.
                if (collision.transform.parent == transform || null == collision.transform.parent.GetComponent<BridgeSetParent>())
                {
                    collision.transform.SetParent(parent);
                }
                collision.transform.localScale = Vector3.one;
                dict.Remove(id);
            }
            else
            {
                // With no stored parent, the body is destroyed rather than left under the bridge.
                ResHelper.DestroyGameObjectNoRef(collision.gameObject, true);
            }
        }
    }
}
