/*
 * Animates a 3D slot-machine button. On pushes it 0.1 units along its own down axis and brightens
 * its material, Off returns it to rest, and OnOff presses and releases it in one motion. The rest
 * and pressed positions and both colors are captured in Awake. A click is forwarded as message 1,
 * with the object's name, to SlotWindow, and only while that window is open.
 */
using UnityEngine;

public class SlotModelButton : MonoBehaviour
{

    private Vector3 onLocalPos;
    private Vector3 offLocalPos;
    public Texture2D[] freeSpinCountTexs;
    private Color onColor;
    private Color offColor;
    private Renderer render;
    void Awake()
    {
        // The pressed point is found in world space and converted into the parent's local space,
        // so it can be tweened with moveLocal like the rest position.
        this.onLocalPos = transform.parent.worldToLocalMatrix.MultiplyPoint(transform.position - transform.up * 0.1f);
        offLocalPos = transform.localPosition;
        render = GetComponent<Renderer>();
        offColor = render.material.color;
        // Multiplying a Color scales all four channels, alpha included.
        onColor = render.material.color * 1.3f;
    }
    public void SetFreeSpinCount(int count)
    {
        // Counts 1 to 5 select textures 0 to 4, and zero or less selects texture 5, so the array
        // needs six entries. Counts above 5 leave the current texture unchanged.
        if (count > 5)
        {
            return;
        }
        if (count <= 0)
        {
            render.material.mainTexture = freeSpinCountTexs[5];
        }
        else
        {

            render.material.mainTexture = freeSpinCountTexs[count - 1];
        }
    }
    public void On()
    {
        // Cancelling first keeps a half-finished press or release tween from fighting this one.
        LeanTween.cancel(gameObject);
        LeanTween.moveLocal(gameObject, onLocalPos, 0.2f);
        render.material.color = onColor;
    }
    public void Off()
    {
        LeanTween.cancel(gameObject);
        LeanTween.moveLocal(gameObject, offLocalPos, 0.2f);
        render.material.color = offColor;
    }
    public void OnOff()
    {
        render.material.color = onColor;
        LeanTween.cancel(gameObject);
        LeanTween.moveLocal(gameObject, onLocalPos, 0.15f).setOnComplete(() =>
           {
               render.material.color = offColor;
               LeanTween.moveLocal(gameObject, offLocalPos, 0.15f);
           });
    }
    void OnMouseDown()
    {
        if (SingletonTemplate<UIManager>.Singleton.IsWindowOpen(nameof(SlotWindow)))
        {
            SingletonTemplate<UIManager>.Singleton.SendWindowMessage(nameof(SlotWindow), 1, name);
        }
    }
}
