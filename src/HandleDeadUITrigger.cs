/*
 * Kill zone: an entering Enemy goes into its dead state and gets HandleDeadUI at once, without the
 * delay that DeadTrigger uses, and an entering Player gets HandleDeadUI.
 */
using UnityEngine;

public class HandleDeadUITrigger : MonoBehaviour
{


    public void Start()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        Enemy target = other.transform.GetComponent<Enemy>();
        if (target != null)
        {
            target.HandleDeadState();
            target.HandleDeadUI();
        }

        Player playerComp = other.transform.GetComponent<Player>();
        if (playerComp != null)
        {
            playerComp.HandleDeadUI();
        }


    }


}
