/*
 * Trigger volume under a dropped floor tile. While the battle is running, it puts any Enemy that
 * enters it into its dead-state handling, disables that enemy's collider and agent, and holds
 * downCd at 2 until a 2 s delayed call sets it back to 0.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrapFall : MonoBehaviour
{
    public NavMeshSurface surface;
    public int timer;

    public void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (PushGameCtr.Singleton.state != BattleState.Running)
        {
            return;
        }

        Enemy enemy = other.GetComponent<Enemy>();
         if (enemy != null)
        {
            enemy.HandleDeadState();
            enemy.downCd = 2;
            enemy.col.enabled = false;
            LeanTween.delayedCall(2, () =>
            {
                enemy.downCd = 0;
            });
            enemy.DisableAgent();
        } 
    }
    public void OnEnable()
    {

    }
    public void OnDisable()
    {

    }

    public void RebuildSurface()
    {
        if (surface != null)
        {

            surface.BuildNavMesh();
        }
    }

    public void OnDestroy()
    {
        LeanTween.cancel(timer);
    }
}
