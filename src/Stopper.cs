/*
 * Reacts when this object's collider touches a slice's pin: it plays the manager's rotation clip
 * and shows that slice's icon and amount in the header.
 */
using DG.Tweening;
using UnityEngine;


public class Stopper : MonoBehaviour
{

    public static Stopper _ins;
    public Animator anim;
    DG.Tweening.Tweener dt;
    DG.Tweening.Tweener dtback;
    public bool lastRotate;
    public int spriteIndex;
    /// <summary>
    /// The first instance to wake becomes _ins; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (_ins == null)
        {
            _ins = this;
        }
    }
    void Start()
    {
      // This overwrites any Animator set in the Inspector with the one on this object, or null if
      // there is none.
      anim = transform.GetComponent<Animator>();
   
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // isStop starts true, so nothing happens until it is set false. The pin's parent must
        // carry a PieceObject; its index picks the PiecesOfWheel entry and is kept in spriteIndex.
        if (collision.transform.tag == "PinPoint" && !isStop)
        {
            FortuneWheelManager.ins.audioSource.clip = FortuneWheelManager.ins.routateMsic;
            FortuneWheelManager.ins.audioSource.Play();
            FortuneWheelManager.ins.rewardImageHeader.sprite = FortuneWheelManager.ins.PiecesOfWheel[collision.transform.parent.GetComponent<PieceObject>().index].rewardIcon;
            FortuneWheelManager.ins.rewardTextHeader.text = FortuneWheelManager.ins.PiecesOfWheel[collision.transform.parent.GetComponent<PieceObject>().index].rewardAmount.ToString();
            spriteIndex = collision.transform.parent.GetComponent<PieceObject>().index;
        }
    }
    public bool isStop = true;
    }
