/*
 * EnterLevel has an empty body, so calling it with any id does nothing.
 */
using UnityEngine;


public class Level : MonoBehaviour
{
    public void EnterLevel(int id)
    {

    }
}
