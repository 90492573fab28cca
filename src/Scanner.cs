/*
 * Acts as an enemy's trigger-based sight. A collider tagged targetTag that enters makes the
 * enemy's AI follow it, and when it leaves, the AI's target is cleared and its state set to
 * invalid.
 */
using UnityEngine;

public class Scanner : MonoBehaviour
{
    /// <summary>
    /// Compared case-sensitively with the other object's tag.
    /// </summary>
    public string targetTag = "player";
    public Enemy unit;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == targetTag)
        {
            if (unit.ai != null)
            {
                // Units in the invalid state ignore entries, but exits are handled whatever the
                // unit's state.
                if (unit.state != Enemy.EnemyState.invalid)
                {
                    unit.ai.SetTarget(other.transform);
                    unit.ai.SetState(EnemyAI.EnemyAIState.followTarget);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == targetTag && unit.ai != null)
        {
            unit.ai.SetTarget(null);
            unit.ai.SetState(EnemyAI.EnemyAIState.invalid);
        }
    }
}
