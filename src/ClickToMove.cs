using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Click-to-walk through a NavMeshAgent.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class ClickToMove : MonoBehaviour
{
    NavMeshAgent m_Agent;
    RaycastHit m_HitInfo = new RaycastHit();

    // Use this for initialization
    void Start()
    {
        m_Agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fire ray when player clicks mouse button
        if (Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftShift))
        {
            // create ray going from player's camera to position under player's mouse pointer
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // With no hit the agent keeps its current destination; Left Shift held skips the move.
            if (Physics.Raycast(ray.origin, ray.direction, out m_HitInfo))
            {
                // if the 3D ray hit the collider our player has to walk to, tell the AI Agent to go there
                m_Agent.destination = m_HitInfo.point;
            }
        }
    }
}
