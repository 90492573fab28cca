/*
 * Spins the object each frame on the chosen axes, in world or local space.
 */
using UnityEngine;

public class LoopRotate : MonoBehaviour
{
    public bool rotateX = false;
    public bool rotateY = true;
    public bool rotateZ = false;

    public float speedX = 150;
    public float speedY = 150;
    public float speedZ = 150;

    public bool isLocal = false;

    private Vector3 rot = Vector3.zero;
    void Update()
    {
        if (!rotateX && !rotateY && !rotateZ)
        {
            return;
        }

        // Speeds are in degrees per second; at 150 and 60 frames per second, each frame turns
        // about 2.5 degrees.
        rot.x = rotateX ? speedX * Time.deltaTime : 0;
        rot.y = rotateY ? speedY * Time.deltaTime : 0;
        rot.z = rotateZ ? speedZ * Time.deltaTime : 0;
        transform.Rotate(rot, isLocal ? Space.Self : Space.World);
    }
}
