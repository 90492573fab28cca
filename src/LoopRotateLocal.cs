/*
 * Spins the object around one local axis every frame.
 */
using UnityEngine;

public class LoopRotateLocal : MonoBehaviour
{
    public RotateAxis rotateAxis = RotateAxis.y;

    public float speed = 5f;
    void Update()
    {
        switch (rotateAxis)
        {
            case RotateAxis.x:
                // speed is in degrees per frame and is not scaled by time, so the spin rate
                // follows the frame rate.
                transform.Rotate(Vector3.right, speed);
                break;
            case RotateAxis.y:
                transform.Rotate(Vector3.up, speed);
                break;
            case RotateAxis.z:
                transform.Rotate(Vector3.forward, speed);
                break;
        }
    }
}
