/*
 * Adds each physics step's fixed timestep to one static counter, starting from 30.
 */
using DG.Tweening;
using UnityEngine;
public class TimeCounter : MonoBehaviour
{
    public static float time = 30;
    private void FixedUpdate()
    {
        time += Time.deltaTime;
    }
}
