/*
 * Loads its enemies when something first enters its trigger. Start sets one new enemy per frame,
 * deactivates the object when it has no groups, and makes its collider a trigger.
 */
using System;
using UnityEngine;

public class EnemyGeneratorTrigger : EnemyNodeGenerator
{
    private Collider col;
    public override void Start()
    {
        base.Start();

        this.perLoadCount = 1;
        if (enemyGroupList == null || enemyGroupList.Count <= 0)
        {
            gameObject.SetActive(false);
        }

        col = GetComponent<BoxCollider>();
        if (col == null)
        {
            col = gameObject.GetOrAddComponent<CapsuleCollider>();
        }

        if (col != null)
        {
            col.isTrigger = true;

        }


        isEnable = true;

    }

    private void OnTriggerEnter(Collider other)
    {
        // totalCount stays 0 until nodes are found, so only the first entry starts loading; the
        // collider is turned off either way.
        if (totalCount <= 0)
        {
            this.CalculateNodeList();

            if (col != null)
            {
                col.enabled = false;
            }
        }

    }



}
