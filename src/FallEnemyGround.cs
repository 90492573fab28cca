/*
 * Both trigger callbacks have empty bodies, so contact does nothing.
 */
using UnityEngine;

public class FallEnemyGround : MonoBehaviour
{

    public void OnTriggerEnter(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {

    }



}
