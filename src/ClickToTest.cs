/*
 * On each left mouse press, shakes moveTs vertically by dis over movetime with LeanTween's shake
 * ease, repeated count times.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class ClickToTest : BaseMono
{
    public Enemy enemy;
    NavMeshSurface surface;
    RaycastHit m_HitInfo = new RaycastHit();
    public Transform ts;
    public Transform moveTs;
    bool isTest = false;
    // Use this for initialization
    public override void Start()
    {
    }

    public float time = 0.3f;
    public float angle = 5;
    public int count = 1;
    public float dis = 0.15f;
    public float movetime = 0.15f;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The target height is taken from moveTs's position at the moment of the click.
            LeanTween.moveY(moveTs.gameObject, moveTs.position.y + dis, movetime).setEaseShake().setLoopCount(count);
        }
    }
}
