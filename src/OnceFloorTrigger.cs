/*
 * Runs a floor tile through an armed state and a falling state, guarded by isReadyDown so that
 * only the first touch counts. StartFall schedules its stages with LeanTween calls tied to this
 * object: first a shake, then after delayFall it enables the TrapFall object and makes the body
 * dynamic, then it parks the body kinematic and inactive. Reset cancels those calls and restores
 * the local pose saved in Start, so every continue returns the tile to that same pose.
 */
using UnityEngine;

/// <summary>
/// Floor tile that shakes when the player touches it and falls under physics after delayFall. It is
/// hidden 5 s after the touch, and EventID.GameContinue restores it.
/// </summary>
public class OnceFloorTrigger : MonoBehaviour
{

    public TrapFall trapFall;
    private Vector3 originPos;
    private Quaternion originRotation;
    public float delayFall = 0.8f;
    public float time = 0.3f;
    public float dis = 0.15f;
    public int count = 2;
    private Rigidbody body;
    private bool isReadyDown;
    MeshCollider col;
    void Start()
    {

        // The TrapFall object stays inactive until the tile actually starts dropping.
        trapFall.gameObject.SetActive(false);

        originPos = transform.localPosition;
        originRotation = transform.localRotation;
        col = gameObject.GetOrAddComponent<MeshCollider>();
        // A non-kinematic Rigidbody needs a convex MeshCollider, so convex is set before the body
        // can be made dynamic.
        col.convex = true;
        isReadyDown = false;
        body = gameObject.GetOrAddComponent<Rigidbody>();
        body.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        // Kinematic keeps gravity from acting until StartFall releases the body.
        body.isKinematic = true;
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.GameContinue, OnGameContinue);
    }
    public void OnGameContinue(int evtId, object para)
    {
        // Unity's null check is true once the object is destroyed, which avoids resetting a tile
        // that no longer exists.
        if (gameObject != null)
        {

        Reset();
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (isReadyDown)
        {
            return;
        }
        Debug.LogError("safe area triggeer");
        
        if (collision.transform.GetComponent<Player>() != null)
        {

            StartFall();
        }
    }
    public void StartFall()
    {
        isReadyDown = true;
        transform.localPosition = originPos;
        // Shakes around the rest height with amplitude dis, repeating count times, while the fall
        // delay runs in parallel.
        LeanTween.moveLocalY(gameObject, originPos.y + dis, time).setEaseShake().setLoopCount(count);
        LeanTween.delayedCall(gameObject, delayFall, () =>
        {
            trapFall.gameObject.SetActive(true);

            col.convex = true;
            body.isKinematic = false;
            // VelocityChange ignores mass, so the tile gets 10 units/s downward at once instead of
            // waiting for gravity to build up speed.
            body.AddForce(Vector3.down * 10, ForceMode.VelocityChange);

        });
        // This 5 s is counted from the touch, not from the drop, so with delayFall 0.8 the tile
        // falls for about 4.2 s before it is hidden.
        LeanTween.delayedCall(gameObject, 5, () =>
       {
           body.isKinematic = true;
           col.convex = false;
           gameObject.SetActive(false);
       });
    }
    public void Reset()
    {
        // Cancelling first stops any pending drop or hide call from undoing the restore below.
        LeanTween.cancel(gameObject);
        body.isKinematic = true;
        transform.localPosition = originPos;
        transform.localRotation = originRotation;
        isReadyDown = false;
        col.convex = false;
        gameObject.SetActive(true);
        trapFall.gameObject.SetActive(false);

    }
    public void OnDestroy()
    {
        // Removing the listener stops EventID.GameContinue from reaching a destroyed component.
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.GameContinue, OnGameContinue);
        LeanTween.cancel(gameObject);
    }
}
