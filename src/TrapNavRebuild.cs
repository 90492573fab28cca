/*
 * Rebuilds the assigned NavMeshSurface 0.1 s after this object is enabled and 0.2 s after it is
 * disabled, using LeanTween delayed calls, so each bake runs after the activation change has taken
 * effect.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrapNavRebuild : MonoBehaviour
{
    public NavMeshSurface surface;
    void Start()
    {

    }

    public void OnEnable()
    {
        LeanTween.delayedCall(.1f, () =>
           {

               RebuildSurface();
           });
    }
    public void OnDisable()
    {
        LeanTween.delayedCall(.2f, () =>
                  {

                      RebuildSurface();
                  });
    }
    public void RebuildSurface()
    {
        if (surface != null)
        {

            surface.BuildNavMesh();
        }
        Debug.LogError("RebuildSurface");
    }
}
