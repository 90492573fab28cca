/*
 * Polls its particle system every few frames. Once no particle is alive, including in child
 * systems, it removes the GameObject through ResHelper and passes isCache along.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class EftAotoDestroy : MonoBehaviour
{
    /// <summary>
    /// With value N the check runs once every N+1 frames. The counter is decremented and the check
    /// runs only after it drops below 0, so 1 means every second frame.
    /// </summary>
    public int checkFrameInterval = 1;

    public bool isCache = false;

    private ParticleSystem particle;

    private int curFrameCount = 0;

    // Use this for initialization
    void Start()
    {
        particle = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        curFrameCount--;

        if (curFrameCount >= 0)
        {
            return;
        }
        curFrameCount = checkFrameInterval;

        CheckAlive();
    }

    public void CheckAlive()
    {
        if (particle == null)
        {
            return;
        }
        if (false == particle.IsAlive(true))
        {
            ResHelper.DestroyGameObjectNoRef(gameObject, isCache);
        }
    }
}
