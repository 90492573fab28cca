using UnityEngine;
using DG.Tweening;
/// <summary>
/// Has no behaviour; its callbacks are empty.
/// </summary>
public class UIGlow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
