/*
 * Looks up the NavMeshAgent and Enemy on this object and exposes IsMoving, which reads the agent's
 * current state.
 */
using Data.Beans;
using Data.Containers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TestPath : MonoBehaviour
{
    Enemy enemy;
    UnityEngine.AI.NavMeshAgent agent;
    // Start is called before the first frame update
    float time = 1;
    void Start()
    {
        agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
        enemy = gameObject.GetComponent<Enemy>();
    }

    public bool IsMoving { get {
            // A missing or disabled agent reports false.
            if ( agent != null)
            {
                if (agent.enabled)
                {
                    // 检查代理是否有路径且正在移动
                    float distanceToTarget = Vector3.Distance(transform.position, agent.destination);
                    // Counts as moving while a path is still being computed, while the destination
                    // is beyond stoppingDistance, or while the agent has any velocity. Example:
                    // with stoppingDistance 0.5 and 2 units left, it returns true even when the
                    // agent stands still.
                    return agent.pathPending || distanceToTarget > agent.stoppingDistance || agent.velocity != Vector3.zero;
                }
            }
            return false; } }

    // Update is called once per frame
    void Update()
    {
        // Counts up and wraps to zero each time it reaches 3 seconds.
        time += Time.deltaTime;
        if (time >= 3)
        {
            time = 0;
        }
        else
        {
            return;
        }
    }
}
