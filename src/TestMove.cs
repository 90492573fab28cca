using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Implementing IDragHandler makes the EventSystem send drags here; the handler does nothing.
/// </summary>
public class TestMove : MonoBehaviour, IDragHandler
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {

    }
}
