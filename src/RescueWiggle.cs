/*
 * Bobs the object up and down along local Y in a sine wave on each physics step while isEnable is
 * set.
 */
using UnityEngine;

public class RescueWiggle : MonoBehaviour
{
    public bool isEnable = true;
    public float smoothY = 250;
    public float maxY = 0.1f;
    float angle;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MoveIdle()
    {
        Vector3 pos = transform.localPosition;
        // smoothY is in degrees per second, so 250 gives one full cycle in 360/250 = 1.44 s. maxY
        // is the amplitude.
        angle += Time.deltaTime * smoothY;

        float y = Mathf.Sin(Mathf.Deg2Rad * angle) * maxY;

        // Y is overwritten rather than offset, so the bob is centred on local zero whatever the
        // starting height.
        pos.y = y;
        transform.localPosition = pos;
    }


    private void FixedUpdate()
    {
        if (!isEnable)
        {
            return;
        }
        MoveIdle();
    }
}
