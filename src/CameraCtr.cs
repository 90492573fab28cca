/*
 * Makes the camera follow a target with a smoothed lerp in FixedUpdate, and runs scripted
 * LeanTween moves for hit-back, skill lift, rescue dip, start and win shots. Three flags gate the
 * follow: isFollow, isWait and isSkillPause. While a scripted move holds isWait, FixedUpdate does
 * nothing, and during a skill pause it follows at skillOffset instead of offset. Scripted moves
 * store their tween id in timer, so a later move, ResetOriginPos, game over or ContinueCamera can
 * cancel them. Start registers the instance as the static Singleton and adds listeners for the
 * hit-back and game-over events, which OnDestroy removes.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using Data.Beans;

public class CameraCtr : MonoBehaviour
{
    /// <summary>
    /// Follow speed that SetLerpMoveType restores before each scripted move.
    /// </summary>
    public float speed = 2;
    public float moveUpTime = 0.8f;
    public float moveDownTime = 0.618f;
    public float moveUpHeight = 3f;
    public float moveDownHeight = 2f;
    public float rescueMoveDownTime = 0.518f;
    public float rescueMoveUpTime = 0.618f;

    public ShakeCamera shakeCamera;
    public float originRotateX;

    public float rate = 0.1f;
    /// <summary>
    /// Lower bound of curSpeed while following, paired with maxRate as the upper bound.
    /// </summary>
    float minRate = 0.01f;

    float maxRate = 10;
    private float time = 0.3f;
    private float curSpeed = 2;
    /// <summary>
    /// Set in Start to the camera's starting world position and added to the target's position when
    /// following.
    /// </summary>
    public Vector3 offset;
    public Vector3 endOffset = new Vector3(0, 2.7f, -5);
    public Transform target;
    public Player player;
    public bool isFollow;
    public static CameraCtr Singleton;
    private bool isFingerUp;
    /// <summary>
    /// Current scripted move: 1 hit-back, 2 after hit-back, 3 skill lift, 4 rescue dip. It becomes
    /// 0 once the camera reaches the follow position.
    /// </summary>
    private int lerpMoveType;

    LeanTweenType ease = LeanTweenType.linear;
    private float animTime = 0.5f;
    bool isWait = false;
    // Start is called before the first frame update
    void Start()
    {
        Singleton = this;
        offset = transform.position;
        originRotateX = transform.rotation.eulerAngles.x;
        // Following stays off until SetFollow(true) or ContinueCamera.
        SetFollow(false);
        // The hit-back event clears isWait, so following resumes.
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventType.ON_GAME_HIT_BACK, OnPlayerStartMove);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventType.ON_GAME_OVER, OnGameOver);
    }

    void OnDestroy()
    {
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventType.ON_GAME_HIT_BACK, OnPlayerStartMove);
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventType.ON_GAME_OVER, OnGameOver);
    }

    public void OnPlayerStartMove(int evtId, object para)
    {
        isWait = false;
    }

    public void OnFingerUp()
    {
        isFingerUp = true;
        // Releasing the finger resets the speed to 2, which FixedUpdate then decays toward
        // minRate.
        curSpeed = 2.0f;
    }

    public void OnFingerDown()
    {
        isFingerUp = false;
        // Pressing restarts the follow speed at minRate, and FixedUpdate adds rate each step up to
        // maxRate.
        curSpeed = minRate;
    }

    public void SetFollow(bool isFollow)
    {
        this.isFollow = isFollow;
        
    }

    void FixedUpdate()
    {
        if (!isFollow)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        if (isWait)
        {
            return;
        }
        if (isFingerUp)
        {
            if (curSpeed > minRate)
            {
                // The decay factor grows with speed. At curSpeed 2 the factor is (2/10)*0.1 =
                // 0.02, so each step covers 2% of the gap to 0.01; at 10 it covers 10%.
                curSpeed = Mathf.Lerp(curSpeed, minRate, (curSpeed / maxRate) * 0.1f);
            }
        }
        else
        {
            if (curSpeed < maxRate)
            {
                // With rate 0.1, climbing from 0.01 to 10 takes about 100 fixed steps.
                curSpeed += rate;
            }
            
        }
        if (isSkillPause)
        {
            // During a skill pause the camera holds the raised offset that was captured when the
            // lift finished.
            transform.position = Vector3.Lerp(transform.position, target.position + skillOffset, curSpeed * Time.fixedDeltaTime); 
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, target.position + offset, curSpeed * Time.fixedDeltaTime);
        }
        
        // Arrival is measured against the normal offset, even during a skill pause.
        if (Vector3.Distance(transform.position, target.position + offset) <= 0.01f)
        {
            lerpMoveType = 0;
        }
    }

    void SetLerpMoveType(int type)
    {
        lerpMoveType = type;
        // Every scripted move starts with the follow speed reset to speed.
        curSpeed = speed;
    }

    public void MovehitBack()
    {
        isWait = true;
        SetLerpMoveType(1);
       
        // After 0.3 s following resumes with type 2. This call's id is not kept in timer, so only
        // cancelling the whole object stops it.
        LeanTween.delayedCall(gameObject, 0.3f, () => 
        {
            isWait = false;
            SetLerpMoveType(2);
        });
    }

    public void MoveUp(int skillId)
    {
        if (skillId <= 0)
        {
            return;
        }
        // No skill lift while the rescue dip (type 4) is running.
        if (lerpMoveType == 4)
        {
            return;
        }
        t_skillBean skill = Data.Containers.GameDataManager.Instance.t_skillContainer.GetBean(skillId);
        if (skill == null)
        {
            return;
        }
        isWait = true;
        SetLerpMoveType(3);
        LeanTween.cancel(timer);
        ResetSkillOffset();
        // Rises along the offset direction by the skill's lift height over its lift time, and
        // ResetSkillOffset first cancels any tween in flight.
        timer = LeanTween.move(gameObject, transform.position + offset.normalized * (skill != null ? skill.moveUpheight : moveUpHeight), skill != null ? skill.moveUpTime : moveUpTime).setEase(LeanTweenType.linear).setOnComplete(() =>
        {
            // With no pause time the camera eases straight back. isWait is cleared first, so the
            // follow lerp also runs while this tween plays.
            if (skill.movepauseTime <= 0)
            {
                isWait = false;
                timer = LeanTween.move(gameObject, target.position + offset, skill != null ? skill.moveDownTime : moveDownTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
                    timer = -1;
                }).uniqueId;
            }
            else
            {
                isSkillPause = true;
                // The raised position relative to the target becomes the follow offset for the
                // length of the pause.
                skillOffset = transform.position - target.position;
                isWait = false;
                timer = LeanTween.delayedCall(skill.movepauseTime, ()=> 
                {
                    timer = -1;
                    ResetSkillOffset();
                    // The eased return runs only if something set isWait again during the pause.
                    // Otherwise the follow lerp brings the camera back.
                    if (isWait)
                    {
                        timer = LeanTween.move(gameObject, target.position + offset, skill != null ? skill.moveDownTime : moveDownTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => 
                        {
                            timer = -1;
                        }).uniqueId;
                    }
                    isWait = false;
                }).uniqueId;
            }
        }).setDelay(0).uniqueId;
    }

    public void ResetSkillOffset()
    {
        isSkillPause = false;
        skillOffset = Vector3.zero;
        // Cancels the stored tween as well, so a method that starts a new tween must call this
        // before storing the new id, as MoveUp does.
        LeanTween.cancel(timer);
    }

    public void MoveDown(int skillId)
    {
        isWait = true;
        SetLerpMoveType(4);
        LeanTween.cancel(timer);
        // Dips along the offset direction by moveDownHeight, then moves linearly back to the
        // follow position. isWait is cleared only when the second tween ends.
        timer = LeanTween.move(gameObject, transform.position - offset.normalized * moveDownHeight, rescueMoveDownTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => 
        {
            timer = LeanTween.move(gameObject, target.position + offset, rescueMoveUpTime).setEase(LeanTweenType.linear).setOnComplete(() =>
            {
                isWait = false;
            }).uniqueId;
        }).uniqueId;
    }

    public void ResetOriginPos(Vector3 playerPos)
    {
        isWait = false;
        lerpMoveType = 0;

        // Snaps to the follow position and cancels everything in flight.
        transform.position = playerPos + offset;
        LeanTween.cancel(gameObject);
        LeanTween.cancel(timer);
        ResetSkillOffset();
    }

    public void PlayWinAnim()
    {
        isFollow = false;
        // Touch input stays blocked until the rotation finishes.
        Stage.inst.touchable = false;
        ResetSkillOffset();
        LeanTween.cancel(timer);
        Transform ts = PushGameCtr.Singleton.GetEndBridgeCameraPos();
        if (ts != null)
        {
            // Keeps the target's x but takes height and depth from the end bridge marker, and
            // turns to the marker's rotation.
            LeanTween.move(gameObject, new Vector3(target.position.x, ts.position.y, ts.position.z), animTime).setEase(ease);
            LeanTween.rotate(gameObject, ts.rotation.eulerAngles, animTime).setOnComplete(() => { Stage.inst.touchable = true; });
        }
        else
        {
            // Without a marker the camera uses the target plus endOffset and pitches to 20 degrees
            // on x.
            LeanTween.move(gameObject, target.position + endOffset, animTime).setEase(ease);
            LeanTween.rotateX(gameObject, 20f, animTime).setOnComplete(() => { Stage.inst.touchable = true; }).setEase(ease);
        }
        
    }

    public void PlayStartAnim(System.Action cmp = null)
    {
        isFollow = false;
        Stage.inst.touchable = false;
        // Returns to the follow position and the original pitch. cmp runs after touch is
        // re-enabled, and following is still off at that point.
        LeanTween.move(gameObject, target.position + offset, animTime).setEase(ease);
        LeanTween.rotateX(gameObject, originRotateX, animTime).setOnComplete(() => 
        {
            Stage.inst.touchable = true;
            if (cmp != null)
            {
                cmp();
            }
        }).setEase(ease);
    }

    public void SetPosition(Vector3 pos)
    {
        if (transform != null)
        {
            transform.position = pos;
        }
    }

    public void ShakeSkill(ShakeInfo info)
    {
        if (null != info && shakeCamera != null)
            shakeCamera.Shake(info.shakeTime, info.shakeRange, info.frequency);
    }

    public void Shake()
    {
        shakeCamera.Shake();
    }

    /// <summary>
    /// Id of the current scripted tween, shared by all the move methods.
    /// </summary>
    private int timer;
    public void OnGameOver(int evtId, object param)
    {
        LeanTween.cancel(timer);
        LeanTween.cancel(gameObject);
    }

    public void ContinueCamera()
    {
        isFollow = true;
        isWait = false;
        // Following resumes at once. With isSkillPause false, skillOffset is no longer read.
        isSkillPause = false;
        LeanTween.cancel(gameObject);
        LeanTween.cancel(timer);
    }

    public Vector3 skillOffset = Vector3.zero;
    bool isSkillPause = false;
}
