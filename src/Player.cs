/*
 * Drives the player character in a push-style battle: it turns scene drags into joystick-scaled
 * movement, releases into weapon skills, and bullet hits, knockbacks and falls into a death
 * sequence. Init wires the single instance, buff events, joystick, skin and weapon, and StartPlay
 * resets timers and state before each run. A PlayerState value, set only through SetState, gates
 * input, physics movement and collision handling. Several LeanTween delayed calls share timer ids
 * (singTimer, deadTimer, fingerTimer, comboTimer, roleTimer), which are cancelled before reuse.
 * Skill cooldown, cast time, no-move time and invulnerability are plain float counters set by
 * skill data and cleared by delayed calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Data.Beans;
using Data.Containers;
using Data.Enums;
/// <summary>
/// 玩家控制类
/// </summary>
public class Player : Character
{
	/// <summary>
	/// Only invalid, idle, work, hitback and dead exist; invalid and dead both make IsStart and
	/// IsReady false and stop FixedUpdate movement.
	/// </summary>
	public enum PlayerState
	{
		invalid = 0,
		idle = 1,
		work = 2,
		hitback = 3,
		dead = 6,
	}

	/// <summary>
	/// 是否是攻击状态,全局控制
	/// </summary>
	public static bool IsHitDownActive = true;

	public Collider safeWall;

	public static UIExport_JoystickByName uiJoystick; //静态虚拟摇杆

	/// <summary>
	/// IsHaveGround reports ground only while this dictionary has at least one entry, so whatever
	/// fills it decides whether the player counts as standing on something.
	/// </summary>
	public Dictionary<GameObject, GameObject> grounds = new Dictionary<GameObject, GameObject>();	//脚下的地毯
	public int playerId = -1;    //皮肤表t_skin id
	/// <summary>
	/// While above zero OnDrag ignores every phase; SetNoMoveCD sets it and a delayed call puts it
	/// back to zero.
	/// </summary>
	private float unMoveCD; //无法移动cd
	public float skillCD;
	/// <summary>
	/// While above zero FingerGlobalFilter rejects input and safeWall stays enabled;
	/// ResetSkillSingTime clears it when the cast ends.
	/// </summary>
	public float skillSingTime;
	/// <summary>
	/// Invulnerability remaining, counted down by one per loop tick from SetUndeadTime; blocks
	/// death bullets and knockback while positive and picks the bati skin material in SwitchRole.
	/// </summary>
	private float unDeadCD; //无法死亡cd
	public Joystick joy; //FGUI虚拟摇杆Player
	public Dictionary<int, GameObject> eftDict;
	public float energy;

	/// <summary>
	/// Assigned in Init and read by static SetUIJoyStick and by SwitchRole.
	/// </summary>
	public static Player Singleton;
	public GameObject backLeftNode;
	public GameObject backRightNode;
	public GameObject followNode;
	public GameObject weaponPoint;
	public GameObject pushSkillEft;
	public Transform normalEftNode;
	public Transform pushEftNode;
	public Transform rescueNode;
	public GameObject roleNode;
	public GameObject weaponRoot;
	public Collider col;
	public Weapon weapon;
	public Transform safeAreatarget;
	private RoleHangPos hangPos;
	public float addSpeed;
	public GameObject speedUpEft;
	public GameObject roleShield;
	public Transform weaponHangPos;
	private int weaponTimer;
	private Vector3 move = new Vector3(0f, 0f, 0f);
	public float testSpeed = 5000f;
	public ForceMode mode = ForceMode.VelocityChange;
	public float comboCd = 5f;
	/// <summary>
	/// Needs Awake to have run first, because CheckSwitchWeapon, SetRoleMoveAnimState and
	/// PlayRoleAnim all read weapon; it ends with the object inactive and the state set to work,
	/// waiting for StartPlay.
	/// </summary>
	public override void Init()
	{
		base.Init();

		testId = 10;

		Singleton = this;

		gameObject.SetActive(false);
		comboCd = GameData.Singleton.comboCd;
		eftDict = new Dictionary<int, GameObject>();
		col = transform.GetComponent<CapsuleCollider>();
		attackEftMono = transform.GetComponent<AttackEffect>();
		roleNode = transform.Find("roleNode").gameObject;
		hangPos = roleNode.GetOrAddComponent<RoleHangPos>();
		hangPos.UpdateRoleStaticPos(transform.Find("hangPosNode"));

		weaponRoot = transform.Find("weapon").gameObject;

		// Removing before adding keeps a repeated Init from registering the buff handlers twice.
		EventDispatcher.Singleton.RemoveListener((int)IGIEvents.EVT_REMOVE_BUFF, OnRemoveBuff);
		EventDispatcher.Singleton.AddListener((int)IGIEvents.EVT_REMOVE_BUFF, OnRemoveBuff);

		EventDispatcher.Singleton.RemoveListener((int)IGIEvents.EVT_HANDLE_BUFF, OnHandleBuff);
		EventDispatcher.Singleton.AddListener((int)IGIEvents.EVT_HANDLE_BUFF, OnHandleBuff);

		// Falls back to the first Joystick in the scene; the radius and FGUI stick are pushed into
		// it so MoveJoy can scale speed against joy.radius.
		if (joy == null)
		{
			joy = FindObjectOfType<Joystick>();
		}
		if (joy != null)
		{
			joy.gameObject.SetActive(true);
			joy.SetRadius(radius);
			joy.SetFGUIJoystick(uiJoystick);
		}

		unDeadCD = 0;


		// Skin goes first so roleObj exists when SetRoleMoveAnimState looks up the walk state for
		// the equipped weapon's animation suffix.
		CheckSwitchSkin();
		SetAnimBaseSpeed(animBaseSpeed);
		CheckSwitchWeapon();
		SetRoleMoveAnimState();
		PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);
		ActiveXiFu(false);
		SetState(PlayerState.work);
		SetUseBodyMove(false);
		DestroyAllRescue();
		DestroyAllHostages();

		// InputManager consults FingerGlobalFilter, so finger input is suppressed while invalid or
		// during a skill cast.
		InputManager.Singleton.SetGlobalFilter(FingerGlobalFilter);

		PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);


		// GetOrAddComponent returns a component either way; only a non-empty dieEftName replaces
		// the default death effect.
		PlayerConfig config = gameObject.GetOrAddComponent<PlayerConfig>();
		if (config != null)
		{
			if (!string.IsNullOrEmpty(config.dieEftName))
			{
				dieEftName = config.dieEftName;
			}
		}
	}

	/// <summary>
	/// Stored statically so a player initialised later still receives it; an existing Singleton's
	/// joystick is updated at once.
	/// </summary>
	public static void SetUIJoyStick(UIExport_JoystickByName joystick)
	{
		uiJoystick = joystick;
		if(Singleton != null && Singleton.joy != null)
		{
			Singleton.joy.SetFGUIJoystick(uiJoystick);
		}
	}

	/// <summary>
	/// Clip names are the base name plus the weapon's anim suffix, e.g. "hitback" with suffix "_b"
	/// looks up "hitback_b"; without a weapon the bare name is used.
	/// </summary>
	public float GetRoleAnimLength(string animName)
	{
		if (weapon == null)
		{
			return GetAnimlength(animName);
		}
		return GetAnimlength(animName + weapon.weaponConfig.anim);
	}

	/// <summary>
	/// Appends the current weapon's anim suffix, so every role animation depends on
	/// weapon.weaponConfig being set.
	/// </summary>
	public int PlayRoleAnim(string animName, Action endAction = null, float fadeLength = 0.3F, bool isRewind = false, float loopDelay = 1f,
		float endFadeLength = 0.3f)
	{
		return PlayAnim(animName + weapon.weaponConfig.anim, endAction, fadeLength, isRewind, loopDelay, endFadeLength);
	}

	/// <summary>
	/// Returns -1 without touching jointTimer when the suffixed clip is already playing, so
	/// repeated drag updates don't restart the walk; otherwise the previous timer is cancelled and
	/// the new play id is kept.
	/// </summary>
	public int PlayWalk(string animName, Action endAction = null, float fadeLength = 0.3F, bool isRewind = false, float loopDelay = 1f,
		float endFadeLength = 0.3f)
	{
		animName = animName + weapon.weaponConfig.anim;
		if(anim.IsPlaying(animName))
		{
			return -1;
		}
		LeanTween.cancel(jointTimer);
		jointTimer = PlayAnim(animName, endAction, fadeLength, isRewind, loopDelay, endFadeLength);
		return jointTimer;
	}

	public void PrintEvent(int i)
	{
		UnityEngine.Debug.LogError("AnimEvent:");
	}

	/// <summary>
	/// Caches in moveState the last AnimationState whose name contains "walk" plus the weapon
	/// suffix; it must be called again after a skin or weapon change.
	/// </summary>
	public void SetRoleMoveAnimState()
	{
		if (roleObj == null)
		{
			return;
		}
		anim = roleObj.GetComponent<Animation>();
		foreach (AnimationState animState in anim)
		{
			if (animState.name.Contains("walk" + weapon.weaponConfig.anim))
			{
				moveState = animState;
			}
		}
	}

	/// <summary>
	/// Input passes only while the state isn't invalid and no skill cast time remains.
	/// </summary>
	private bool FingerGlobalFilter()
	{
		return state != PlayerState.invalid && skillSingTime <= 0F;
	}

	RoleActionState actionState = RoleActionState.invalid;
	public List<Transform> rescueList = new List<Transform>();

	public string animName = "player_move01";
	public bool isStop = true;		//控制静止时不使用受重力影响,否则会往前滑动
	public bool isInSafeArea = true;
	string dieEftName = "effect_die_01";
	public Transform originParent;
	public int jointTimer = -1;
	public Vector3 startPos;
	public int dragMoveAnim = (int)RoleSpineAnim.walk;//移动动画选择
	/// <summary>
	/// Caches the starting parent so HandleDeadUI can reattach the player there, and registers the
	/// drag and finger handlers once per object.
	/// </summary>
	public void Awake()
	{
		originParent = transform.parent;

		weapon = transform.Find("weapon").gameObject.GetOrAddComponent<Weapon>();

		InputManager.Singleton.RegisterSceneDragHandle(OnDrag);
		InputManager.Singleton.RegisterFingerUpHandle(OnFingerUp);
		InputManager.Singleton.RegisterFingerDownHandle(OnFingerDown);
	}

	/// <summary>
	/// 检查是否要切换皮肤和武器
	/// </summary>
	public void CheckSwitchSkinOrWeapon(int weaponId = -1)
	{
		CheckSwitchSkin();
		CheckSwitchWeapon();
		SetRoleMoveAnimState();
		PlayRoleAnim("idle", null, 0.3f, true, 1f, 0.3f);
	}

	/// <summary>
	/// A weaponId of zero or below means nothing is equipped and nothing is reloaded.
	/// </summary>
	public void ForceReloadWeapon()
	{
		if(weapon.weaponId > 0)
		{
			weapon.SwitchWeapon(weapon.weaponId,-1f, true);
			SetRoleMoveAnimState();
			PlayRoleAnim("idle", null, 0.3f, true, 1f, 0.3f);
		}
	}
	/// <summary>
	/// 检查是否要切换武器
	/// </summary>
	public void CheckSwitchWeapon()
	{
		int toWeapon = GameData.Singleton.GetValue((int)FuncType.CLOTHE_EQUIP_WEAPON);
		weapon.SwitchWeapon(toWeapon);
	}

	public int oldId;
	int roleTimer;
	/// <summary>
	/// SwitchRole returns early when the id is unchanged, so calling this repeatedly is cheap.
	/// </summary>
	public void CheckSwitchSkin()
	{
		int toId = GameData.Singleton.GetValue((int)FuncType.USE_CLOTH);
		SwitchRole(toId);
	}
	/// <summary>
	/// Prepares a new run at pos: clears ad, cast, death and finger timers, time scale, cooldowns
	/// and hostages, shows role and weapon, and leaves the state idle.
	/// </summary>
	public void StartPlay(Vector3 pos)
	{
		ForceReloadWeapon();
		ResetAD();
		SetEnergy(energy, false);
		Time.timeScale = 1;
		startPos = pos;
		skillSingTime = 0f;

		// Cancelling the death timer stops a fall from the previous run from opening the game over
		// window after restart.
		LeanTween.cancel(deadTimer);
		deadTimer = -1;

		LeanTween.cancel(singTimer);
		singTimer = -1;


		LeanTween.cancel(fingerTimer);
		fingerTimer = -1;
		SetDragMoveAnim((int)RoleSpineAnim.walk, false);
		transform.rotation = Quaternion.identity;
		transform.position = pos;
		isDead = false;
		gameObject.SetActive(true);
		roleNode.gameObject.SetActive(true);
		weapon.Show();
		weapon.ResetPushPos();
		
		HideRoleShield();

		SetState(PlayerState.idle);
		PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);

		DestroyAllHostages();
		ResetNoMoveCD();
		ResetSkillCD();
		ResetSkillSingTime();
		// Passes the current level index so the ground-reset timer restarts for this level.
		EventDispatcher.Singleton.DispatchEvent((int)IGIEvents.EVT_START_RESET_GROUND_TIMER, PushGameCtr.Singleton.curLevelIndex);
		UIManager.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)eWinMessage.pauseBtn);
	}

	/// <summary>
	/// Setting invalid first stops drag and suction and makes later input and collisions ignore the
	/// player.
	/// </summary>
	public void StopPlay()
	{
		SetState(PlayerState.invalid);
		StopAnim();
		StopSkill();
	}

	public void ActivePushEft(bool active)
	{
		if (pushSkillEft != null)
		{
			pushSkillEft.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Also keeps the effect as pushSkillEft, the object ActivePushEft toggles.
	/// </summary>
	public GameObject GetPushSkillEft(int skillId)
	{
		pushSkillEft = GetEft(skillId);
		return pushSkillEft;
	}
	/// <summary>
	/// Creates at most one effect per skillId under pushEftNode and reuses it later; ids other than
	/// 2 and 4 get the small effect and an error log.
	/// </summary>
	public GameObject GetEft(int skillId)
	{
		GameObject eftObj = null;
		if (!eftDict.TryGetValue(skillId, out eftObj))
		{
			string eftName = null;
		

			switch (skillId)
			{
				case 2:eftName = "effect_sweeper_out_small";break;
				case 4: eftName = "effect_sweeper_out"; break;
				default:
					eftName = "effect_sweeper_out_small";
					UnityEngine.Debug.LogError("no eft with skillId:" + skillId);
					break;
			}
			eftObj = ResHelper.CreateEft(eftName, Vector3.zero, pushEftNode);
		
			eftDict.Add(skillId, eftObj);
		}
		return eftObj;
	}

	/// <summary>
	/// 停止拖拽动画计时器
	/// </summary>
	public void StopJointTimer()
	{
		if (jointTimer <= 0)
		{
			return;
		}
		LeanTween.cancel(jointTimer);
		jointTimer = -1;
	}

	/// <summary>
	/// Ignored unless the battle is running, unpaused and no no-move time remains; phases map to
	/// stop, start, per-frame update and end.
	/// </summary>
	void OnDrag(DragGesture gesture)
	{
		if (PushGameCtr.Singleton.state != BattleState.Running)
		{
			return;
		}
		if (PushGameCtr.Singleton.isPause)
		{
			return;
		}

		//处于不为零的走路cd内,无法操作
		if (unMoveCD > 0)
		{
			return;
		}
		switch (gesture.Phase)
		{
			case ContinuousGesturePhase.None:
				StopAnim();
				StopMove();
				break;
			case ContinuousGesturePhase.Started:
				// Starting a drag stops the ground-reset timer that StartPlay started.
				isStop = false;

				EventDispatcher.Singleton.DispatchEvent((int)IGIEvents.EVT_STOP_RESET_GROUND_TIMER, null);
				DragStart(gesture);
				break;
			case ContinuousGesturePhase.Updated:
				isStop = false;
				//拖拽时播放动画
				switch (dragMoveAnim)
				{
					case (int)RoleSpineAnim.walk:
						PlayWalk(RoleSpineAnim.walk.ToString(), AddFixedJoint, 0.3f, false, 0,0);
						break;
				}
				if (state == PlayerState.hitback)//击退中不允许改变状态
				{
					ActiveXiFu(false);
					return;
				}

				DragUpdate(gesture);

				//使用武器导致的是否能触发吸附checkbox启用,这句代码上方为拖拽受到影响
				weapon.AblePushObjForChanzi();
				weapon.HandleBoxObjOnUseWeapon(false);

				// Suction is switched on during drags only for weapons whose config has xifu set
				// to 1.
				if (weapon.weaponConfig.xifu == 1)
				{
					ActiveXiFu(true);
				}
				break;
			// Ending clears isStop, the walk timer and the movement gesture, so FixedUpdate no
			// longer moves the player.
			case ContinuousGesturePhase.Ended:
				isStop = true;
				StopJointTimer();
				StopMove();
				StopAnim();
				DragEnd(gesture);
				break;
		}
	}
	public void AddFixedJoint()
	{
		if (weapon != null)
		{
			weapon.AddFixedJoint();
		}
	}
	/// <summary>
	/// Clearing curGesture makes FixedUpdate return before MoveJoy.
	/// </summary>
	public void StopMove()
	{
		isDrag = false;
		move.x = 0;
		move.z = 0;
		if (joy != null)
		{
			joy.curDelta = Vector2.zero;
		}
		curGesture = null;
	}

	/// <summary>
	/// Counts as moving only while dragging with a joystick delta above 0.1.
	/// </summary>
	public bool IsMoving()
	{
		return isDrag && joy != null && joy.curDelta.magnitude > 0.1f;
	}

	/// <summary>
	/// For walk in idle or work and not dragging, idle is replayed and the shovel-type push is
	/// switched off; other anim types only store the value.
	/// </summary>
	public void SetDragMoveAnim(int moveAnimType, bool isPlayWalk = true)
	{
		dragMoveAnim = moveAnimType;
		if(moveAnimType == (int)RoleSpineAnim.walk)
		{
			if(state == PlayerState.idle || state == PlayerState.work)
			{
				if(!isDrag)
				{
					PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);
					weapon.DisablePushObjForChanzi();
				}
			}
		}
	}


	/// <summary>
	/// 使用拖拽时增加的武器技能
	/// </summary>
	public void UseDragSkill()
	{
		// Only the SWEEPER_SUCK skill3 value does anything, turning suction on; CHANZI_SUCK and
		// others leave it off.
		switch (weapon.weaponConfig.skill3)
		{
			case (int)Data.Enums.TRuleLogic.SWEEPER_SUCK:
				ActiveXiFu(true);
				break;
			case (int)Data.Enums.TRuleLogic.CHANZI_SUCK:
				break;
		}
	}

	public int GetCurXifuCount()
	{
		return weapon.GetCurXifuCount();
	}

	public void ActiveXiFu(bool active)
	{
		weapon.ActiveXiFu(active);
	}



	private bool isDrag;

	private Vector2 prePos;
	public DragGesture curGesture;

	public void DragStart(DragGesture gesture)
	{
	}

	/// <summary>
	/// Dead or invalid players keep no gesture, so a drag that started earlier can't move them.
	/// </summary>
	public void DragUpdate(DragGesture gesture)
	{
		if (state == PlayerState.dead || state == PlayerState.invalid)
		{
			return;
		}
		curGesture = gesture;
		isDrag = true;
	}

	/// <summary>
	/// Runs from FixedUpdate; the joystick delta comes from the gesture's start and current
	/// positions.
	/// </summary>
	public void MoveJoy()
	{
		if (!isDrag)
		{
			return;
		}
		if (joy == null)
		{
			return;
		}
		joy.UpdatePos(curGesture.StartPosition, curGesture.Position);

		// Speed scales with stick deflection clamped to 0.3..1; with movingSpeed 4, addSpeed 1 and
		// delta 10 on radius 100 the factor is 0.3 and speed 1.5; a slowSpeed of 2 then gives
		// max(0.2, -0.5) = 0.2.
		float speed = (movingSpeed + addSpeed) * Mathf.Clamp(joy.curDelta.magnitude / joy.radius,0.3f,1f);
		if (slowSpeed > 0)
		{
			speed = Mathf.Max(0.2f, speed - slowSpeed);
		}

		MoveSpeed(joy.curDelta, speed);
	}

	/// <summary>
	/// Movement happens only in physics steps, and only while alive, in a running battle and
	/// holding a gesture.
	/// </summary>
	public void FixedUpdate()
	{
		if (state == PlayerState.dead || state == PlayerState.invalid)
		{
			return;
		}

		if (BattleState.Running != PushGameCtr.Singleton.state)
		{
			return;
		}

		if (curGesture == null)
		{
			return;
		}

		MoveJoy();
	}

	public void DragEnd(DragGesture gesture)
	{
	}

	/// <summary>
	/// Release always stops movement first; the skill then fires only when no ad is being watched
	/// and the battle is running and unpaused.
	/// </summary>
	void OnFingerUp(FingerUpEvent e)
	{
		HandleStop();
		if (isAd)
		{
			return;
		}
		if (PushGameCtr.Singleton.isPause)
		{
			return;
		}
		if (PushGameCtr.Singleton.state != BattleState.Running)
		{
			return;
		}
		UseSkill();
	}

	void HandleStop()
	{
		StopMove();
        // Called immediately after StopMove so the joystick, suction and walk timer are reset even
        // when the skill is skipped.
        SlowDown();
		isStop = true;
		StopJointTimer();
		if (joy != null)
		{
			joy.StopDrag();
		}

		ActiveXiFu(false);
	}

	int fingerTimer;
	/// <summary>
	/// Touching restores normal time scale and cancels the finger timer before checking battle
	/// state; a living player gets the drag skill.
	/// </summary>
	public void OnFingerDown(FingerDownEvent e)
	{
		if (PushGameCtr.Singleton.isPause)
		{
			return;
		}

        LeanTween.cancel(fingerTimer);
        fingerTimer = -1;
        Time.timeScale = 1f;

        if (PushGameCtr.Singleton.state != BattleState.Running)
        {
            return;
        }

        if (state != PlayerState.dead && state != PlayerState.invalid)
        {
            UseDragSkill();
        }

        // Touching inside the safe area restarts the safe-area AI.
        if (isInSafeArea)
        {
            PushGameCtr.Singleton.RestartSafeAreaAI();
        }
    }

    int undeadCDtimer;

	int comboTimer;
    public bool isSkilling;
    /// <summary>
    /// 抬起瞬间重置无敌时间
    /// </summary>
    public void ResetSkillSingTime(int skillId = 0)
    {
		singTimer = -1;
        skillSingTime = 0f;
		if(safeWall != null)
		{
			safeWall.enabled = false;
		}

		// Full energy is spent only when the cast came from a real skill id and infinite energy
		// isn't active; StartPlay passes 0, so resetting at start never drains energy.
		if (energy >= 100 && skillId > 0 && !isInfEnergy)
		{
			GameData.Singleton.SetEnergy(0, true);
		}
	}

	public void ResetNoMoveCD()
	{
		unMoveCD = 0;
	}

	public void ResetSkillCD()
	{
		skillCD = 0;
	}

	int singTimer = -1;

	/// <summary>
	/// Non-positive times are ignored; otherwise the cast blocks input, enables safeWall and grants
	/// invulnerability for the same duration.
	/// </summary>
	public void SetSkillSingTime(int skillId, float time)
	{
		if(time <= 0)
		{
			return;
		}
		skillSingTime = time;
		if (safeWall != null)
		{
			safeWall.enabled = true;
		}
		LeanTween.cancel(singTimer);
		// Only one cast timer runs; a new cast cancels the old one so an earlier reset can't end
		// the new cast early.
		singTimer = LeanTween.delayedCall(time, () => { ResetSkillSingTime(skillId); }).uniqueId;
        SetUndeadTime(time);
    }

	/// <summary>
	/// These delayed calls keep no id, so an earlier one can zero skillCD before a later, longer
	/// cooldown ends.
	/// </summary>
	public void SetSkillCD(float cd)
	{
		if(cd <= 0)
		{
			return;
		}
		skillCD = cd;
		LeanTween.delayedCall(skillCD, ResetSkillCD);
	}

	/// <summary>
	/// Same pattern as SetSkillCD: only positive values set the counter, and an untracked delayed
	/// call clears it.
	/// </summary>
	public void SetNoMoveCD(float cd)
	{
		if (cd <= 0)
		{
			return;
		}
		unMoveCD = cd;
		LeanTween.delayedCall(cd, ResetNoMoveCD);
	}

	/// <summary>
	/// Blocked while dead, invalid, knocked back, cooling down or pushing with the useSkill
	/// animation; skill data, when found, sets cast, cooldown and no-move times before the weapon
	/// fires.
	/// </summary>
	public void UseSkill()
	{
		if (state == PlayerState.dead || state == PlayerState.invalid || state == PlayerState.hitback)
		{
			return;
		}

        if (skillCD > 0)
		{//技能CD
			return;
		}

		//推动中,不允许放技能
		if(dragMoveAnim == (int)RoleSpineAnim.useSkill)
		{
			return;
		}
		// Energy of 100 or more picks the weapon's skill1, otherwise skill2.
		int skillId = energy >= 100 ? weapon.weaponConfig.skill1 : weapon.weaponConfig.skill2;
		
		t_skillBean bean = GameDataManager.Instance.t_skillContainer.GetBean(skillId);
		if (bean != null)
		{
			SetSkillSingTime(skillId, bean.singTime);
			SetSkillCD(bean.cd);
			SetNoMoveCD(bean.noMoveTime);
		}

		weapon.UseSkill(skillId);
		ActivePushEft(false);
	}


	int deadTimer = -1;

	/// <summary>
	/// Final death step: state dead, role and weapon hidden, death effect at the current position,
	/// then the game over window opens.
	/// </summary>
	public void HandleDeadUI()
	{
		LeanTween.cancel(deadTimer);
		deadTimer = -1;
		// The cancelled death timer is what gives touch back (the lava trigger can come first).
		FairyGUI.Stage.inst.touchable = true;

		LeanTween.cancel(singTimer);
		singTimer = -1;

		SetState(PlayerState.dead);
        // Reattaching to the parent from Awake detaches the player from anything it was parented
        // to during play.
        transform.SetParent(originParent);
        gameObject.SetActive(false);
        roleNode.gameObject.SetActive(false);
        weapon.Hide();
        StopJointTimer();
        StopSkill();
        ActiveXiFu(false);
        ResHelper.PlayEft(dieEftName, transform.position, null, false, 2f);
		PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);
        HideRoleShield();
        PushGameCtr.Singleton.OpenGameOverWindow();
    }


	/// <summary>
	/// Marks death and ends the game without UI; HandleDeadUI is called separately, directly for
	/// bullets or after a delay for falls.
	/// </summary>
	public void HandleDeadState()
	{
		SetState(PlayerState.dead);
		UnityEngine.Debug.LogError("player dead");
        PushGameCtr.Singleton.GameOver();
    }

	/// <summary>
	/// The Character update runs first; invalid players skip the fall check.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if(state == PlayerState.invalid)
		{
			return;
		}

		// Falling below y -0.5 kills once, because the state becomes dead; touch stays off for the
		// 1 second before HandleDeadUI runs.
		if (state != PlayerState.dead && transform.position.y < -0.5F)
		{
			HandleDeadState();

			FairyGUI.Stage.inst.touchable = false;
			LeanTween.cancel(deadTimer);
			deadTimer = LeanTween.delayedCall(1, () =>
			  {
				  deadTimer = -1;
				  HandleDeadUI();
				  FairyGUI.Stage.inst.touchable = true;
			  }).uniqueId;
		}
	}

	public PlayerState state;

	/// <summary>
	/// 设置状态	可修改成状态机
	/// </summary>
	/// <param name="state"></param>
	public void SetState(PlayerState state)
	{
		this.state = state;

		switch (state)
		{
			case PlayerState.invalid:
				isDrag = false;
				ActiveXiFu(false);
				break;
			case PlayerState.hitback:
                StopSlowDown();
                break;
			case PlayerState.dead:
                StopSlowDown();
                break;
		}
	}

    AttackEffect attackEftMono;

	/// <summary>
	/// Ignored unless started; a dead-type bullet kills at once unless invulnerable, and
	/// data-tagged triggers can load the next level or spawn a follower.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (!IsStart())
		{
			return;
		}
		Bullet comp = other.gameObject.GetComponent<Bullet>();
		if (comp != null && comp != null)
		{
			switch (comp.attackType)
			{
				case AttackType.dead:
					if (unDeadCD <= 0)
					{
						HandleDeadState();
						HandleDeadUI();
					}
					
					break;
			}
		}

		DataComponent data = other.gameObject.GetComponent<DataComponent>();
		if (data != null)
		{
			// A trigger whose int data under key 2 is 2 is hidden and the next level loads.
			if (data.GetIntData(2) == 2)
			{
				other.gameObject.SetActive(false);
				PushGameCtr.Singleton.LoadNextLevel();
			}

			// When int data key 3 is 1, the float under key 3 picks the seed model; the follower
			// joins rescueList and the trigger object is destroyed either way.
			if(data.GetIntData(3) == 1)
			{
				Debug.LogError("添加人质：");

				int rescId = (int)data.GetFloatData(3);
				string model = "seed/seed_eft" + rescId;
				GameObject rescueObj = ResHelper.CreateModel(model, other.transform.position);
				if(rescueObj != null)
				{
					rescueObj.name = model;
					Vector3 pos = GetRescuePos();
					// Forcing z negative and y zero keeps the follower slot behind rescueNode on
					// its plane.
					pos.z = -Mathf.Abs(pos.z);
					pos.y = 0;
					RescueFollowTarget follow = rescueObj.GetOrAddComponent<RescueFollowTarget>();
					follow.SetTarget(rescueNode, pos);
					rescueList.Add(rescueObj.transform);
					CameraCtr.Singleton.MoveDown(0);	
				}
				UnityEngine.Object.Destroy(other.gameObject);
			}
		}
	}

	/// <summary>
	/// Only enabled BodyBullet colliders cause knockback.
	/// </summary>
	public void OnCollisionEnter(Collision other)
	{
		if (!IsStart())
		{
			return;
		}
		BodyBullet comp = other.gameObject.GetComponent<BodyBullet>();
		if (comp != null && comp.enabled)
		{
			Hitback(comp, other.transform);
		}
	}

	/// <summary>
	/// Skipped when invulnerable, pushing with useSkill, already knocked back or dead; otherwise
	/// pushes the player away and starts configured invulnerability.
	/// </summary>
	void Hitback(BodyBullet comp, Transform other)
	{
		if (comp == null)
		{
			return;
		}

		//无敌
		if(unDeadCD > 0)
		{
			return;
		}
		if (dragMoveAnim == (int)RoleSpineAnim.useSkill)
		{//技能中进行无敌判断
			return;
		}

		if (state == PlayerState.hitback)
		{
			return;
		}

		if(state == PlayerState.dead)
		{
			return;
		}

        // Horizontal direction from the hitter to the player; y is zeroed after normalising, so
        // the tween normalises again.
        Vector3 dir = (transform.position - other.position).normalized;
		dir.y = 0;


		// Velocity falls from 5 to 0 along easeInCubic over hitbackTime.
		LeanTween.value(1, 0, comp.hitbackTime).setOnUpdate((float val) =>
		{
			body.velocity = dir.normalized* val * 5;
		}).setEase(LeanTweenType.easeInCubic);

		SetState(PlayerState.hitback);
		StopSkill();


        CameraCtr.Singleton.MovehitBack();
        
		float undeadTimne = GameData.GetConfig((int)ServerGameConfig.RoleUndeadTime);

		SetUndeadTime(undeadTimne);

		// When the hitback clip ends and the player is alive, state returns to idle, replaying
		// idle only if no drag is active.
		PlayRoleAnim("hitback", () =>
		{
			if(state != PlayerState.dead)
			{
				if (!isDrag)
				{
					PlayRoleAnim("idle", null, 0.3f, false, 1f, 0.3f);
				}
				SetState(PlayerState.idle);
			}
		});
	}

	/// <summary>
	/// One unit per loop tick, so with a 1 second loop a value of 3 lasts about 3 seconds.
	/// </summary>
	private bool CountDownUnDeadTime()
	{
		unDeadCD--;
		return unDeadCD > 0;
	}

	/// <summary>
	/// Taking the maximum means a shorter grant never cuts an existing one; the loop restarts on
	/// each call.
	/// </summary>
	public void SetUndeadTime(float time)
	{
		unDeadCD = Mathf.Max(time, unDeadCD);
		LeanTween.cancel(undeadCDtimer);
		undeadCDtimer = gameObject.LoopCall(1, CountDownUnDeadTime);
	}

	public void CancelUndead()
	{
		LeanTween.cancel(undeadCDtimer);
		unDeadCD = 0;
	}

	/// <summary>
	/// Only the SUPERARMOR skill id grants the fixed 5 units of invulnerability.
	/// </summary>
	public void HandleSuperArmor(DataComponent data)
	{
		int id = data.GetIntData(DataKey.id);

		if (id == (int)Data.Enums.TSkillId.SUPERARMOR)
		{
			SkillDataComp.Singleton.GetData(id);

            SetUndeadTime(5);
        }
	}

	public int weaponScale = 1;//武器放大比例

	private List<GameObject> hostages = new List<GameObject>();

	/// <summary>
	/// 人质和主角间隔距离
	/// </summary>
	public float rescueFollowDis = .5f;
	/// <summary>
	/// 人质走路角度
	/// </summary>
	public float rescueFollowDegreen = 35f;

	/// <summary>
	/// 人质头像站位列宽度
	/// </summary>
	public float rescuePlaceColumnInterval = .4f;
	/// <summary>
	/// 人质头像站位行宽度
	/// </summary>
	public float rescuePlaceRowInterval = .4f;
	/// <summary>
	/// 头像站位最大列数
	/// </summary>
	public int rescuePlaceColumnCount = 3;


	/// <summary>
	/// Destroys each follower object and empties the list, so GetRescuePos starts again from slot
	/// 1.
	/// </summary>
	public void DestroyAllRescue()
	{
		for (int i = 0; i < rescueList.Count; i++)
		{
			Transform item = rescueList[i];
			UnityEngine.Object.Destroy(item.gameObject);
		}
		rescueList.Clear();
	}

	public bool IsStart()
	{
		return state != PlayerState.invalid && state != PlayerState.dead;
	}

	/// <summary>
	/// A positive value that differs from the current energy counts a combo; energy is capped at
	/// 100, e.g. 130 becomes 100, while the dazhao flag uses the uncapped value.
	/// </summary>
	public void SetEnergy(float value, bool isAnim)
	{
		if(value > 0 && energy != value)
		{
			CalculateCombo();
		}
		energy = value > 100 ? 100 : value;
		StarkUI.instance.UpdateSkillBar(energy);
		weapon.ActiveDazhao(value > 0);
        weapon.SetEnergy(energy, isAnim);
	}

	/// <summary>
	/// Each call adds one combo and restarts the comboCd timer, so the combo resets only after
	/// comboCd passes without a new call.
	/// </summary>
	public void CalculateCombo()
	{
		GameData.Singleton.AddCombo(1);
		LeanTween.cancel(comboTimer);
		comboTimer = LeanTween.delayedCall(comboCd, ResetCombo).uniqueId;
	}

	private void ResetCombo()
	{
		GameData.Singleton.ResetCombo();
	}

	/// <summary>
	/// The role turns to face the camera on the ground plane and plays the motion chosen in
	/// GameData, if that bean exists.
	/// </summary>
	public void PlayWinAnim()
	{
		weapon.Hide();
		var facing = -CameraCtr.Singleton.transform.forward;
		facing.y = 0;
		transform.forward = facing;
		t_motionBean motionBean = GameDataManager.Instance.t_motionContainer.GetBean(GameData.Singleton.GetValue((int)Data.Enums.FuncType.MOTION_ID));
		if (motionBean != null)
		{
			PlayAnim(motionBean.animName);
		}
		PlayHostage();
	}

	public void PlayHostage()
	{
	}

	/// <summary>
	/// The next follower takes slot count + 1, e.g. with 2 followers slot 3.
	/// </summary>
	public Vector3 GetRescuePos()
	{
		return GetRescuePos(rescueList.Count + 1);
	}

	/// <summary>
	/// Rotates a point 0.5 behind around the up axis: slot 1 gives row 0 and 0°, slot 2 row 1 and
	/// -35°, slot 3 row 1 and +35° with the default rescueFollowDegreen.
	/// </summary>
	public Vector3 GetRescuePos(int index)
	{
		Vector3 originPos = Vector3.back * 0.5f;
		//每排2人
		int row = index / 2;

		float currDegreen = rescueFollowDegreen * row * (index % 2 == 1 ? 1 : -1);
		Debug.LogError("agnel:" + currDegreen);
		Quaternion turn = Quaternion.AngleAxis(currDegreen, Vector3.up);//移动到目的点

		Vector3 currPos = turn * originPos;
		return currPos;
	}

	/// <summary>
	/// Destroys the objects in hostages; the list itself is left as it is.
	/// </summary>
	private void DestroyAllHostages()
	{
		foreach (var item in hostages)
		{
			UnityEngine.Object.Destroy(item);
		}
	}

	/// <summary>
	/// 是否脚下有地
	/// </summary>
	/// <returns></returns>
	public bool IsHaveGround()
	{
		return grounds.Count > 0;
	}

	public void SetSafeAreaTarget(Transform safeAreatarget, bool isInSafeArea)
	{
		this.isInSafeArea = isInSafeArea;
		this.safeAreatarget = safeAreatarget;
	}

	public Transform GetPlayerPos(string posName)
	{
		return hangPos.GetStaticPos(posName);
	}

	public void HandleSkillEft(int skillId)
	{
		attackEftMono.StopEftTimer();
		attackEftMono.HandleSkill(skillId);
	}

	public void StopSkillEft()
	{
		if (attackEftMono != null)
		{
			attackEftMono.StopEftTimer();
		}
	}

	public void StopSkill()
	{
		weapon.StopSkill();
		StopSkillEft();
	}


	/// <summary>
	/// 是否可移动
	/// </summary>
	/// <returns></returns>
	public bool IsReady()
	{
		return state != PlayerState.dead && state != PlayerState.invalid;
	}


	bool isAd = false;
	public void SetWatchAD()
	{
		isAd = true;
	}

	public void ResetAD()
	{
		isAd = false;
	}

	/// <summary>
	/// The speed buff value is added to movingSpeed in MoveJoy until ResetSpeed sets it back to 0.
	/// </summary>
	public void AddSpeed()
	{
		addSpeed = BuffConfig.Singleton.GetBuff(BuffType.speedup).value;
		Debug.LogError("valu:" + addSpeed);
		speedUpEft.gameObject.SetActive(true);
	}

	public void ResetSpeed()
	{
		speedUpEft.gameObject.SetActive(false);
		addSpeed = 0;
	}

	/// <summary>
	/// para must be a boxed BuffType; unhandled types are ignored, as in OnRemoveBuff.
	/// </summary>
	public void OnHandleBuff(int evtId, object para)
	{
		BuffType type = (BuffType)para;

		switch (type)
		{
			case BuffType.bati:
				AddSuperArmor();
				break;
			case BuffType.speedup:
				AddSpeed();
				break;
			case BuffType.zoomIn:
				AddZoomInWeapon();
				break;
			case BuffType.infEnergy:
				AddInfEnergy();
				break;
		}
	}

	public void OnRemoveBuff(int evtId, object para)
	{
		BuffType type = (BuffType)para;

		switch (type)
		{
			case BuffType.bati:
				ResetSuperArmor();
				break;
			case BuffType.speedup:
				ResetSpeed();
				break;
			case BuffType.zoomIn:
				ResetZoomInWeapon();
				break;
			case BuffType.infEnergy:
				ResetInfEnergy();
				break;
		}
	}

	/// <summary>
	/// Sets energy to full in GameData; isInfEnergy then stops ResetSkillSingTime from draining it.
	/// </summary>
	public void AddInfEnergy()
	{
		GameData.Singleton.SetEnergy(100, true);
		isInfEnergy = true;
	}

	public void ResetInfEnergy()
	{
		isInfEnergy = false;
	}

	/// <summary>
	/// Invulnerability lasts the buff's remaining time, and the skin switches to its "_bati"
	/// material for this playerId.
	/// </summary>
	public void AddSuperArmor()
	{
		float time = Tools.GetRemainTime(GameData.Singleton.buffs.GetBuffItem(BuffType.bati).endTime);
		batiEft.gameObject.SetActive(true);
		SetUndeadTime(time);
		skinRender.sharedMaterial = Resources.Load<Material>("Mat/skin_0" + playerId + "_bati");
	}

	public void ResetSuperArmor()
	{
		batiEft.gameObject.SetActive(false);
		CancelUndead();
		skinRender.sharedMaterial = Resources.Load<Material>("Mat/skin_0" + playerId);
	}

	/// <summary>
	/// Doubles the weapon scale; ResetZoomInWeapon returns it to 1.
	/// </summary>
	public void AddZoomInWeapon()
	{
		weaponScale = 2;
		float time = Tools.GetRemainTime(GameData.Singleton.buffs.GetBuffItem(BuffType.zoomIn).endTime);
		SetWeaponScale(weaponScale);
	}

	public void ResetZoomInWeapon()
	{
		weaponScale = 1;
		SetWeaponScale(weaponScale);
	}

	public void SetWeaponScale(float scale)
	{
		weapon.SetWeaponScale(scale);
	}

	public float slowSpeed;

	/// <summary>
	/// Slows stack additively by value; RemoveSkillBuff subtracts the same amount, so the two calls
	/// must be paired.
	/// </summary>
	public void BeHitSlowDown(int skillId, float slowValue)
	{
		slowSpeed += slowValue;
	}

	public void RemoveSkillBuff(int skillId, float slowValue)
	{
		slowSpeed -= slowValue;
	}

   


    public GameObject batiEft;

	public SkinnedMeshRenderer skinRender;//替换角色材质,闪白

	public bool isInfEnergy;

	public GameObject roleObj;//角色模型
	/// <summary>
	/// Skips when the id is current or has no skin model; the model is reused from roleNode's child
	/// named after the id or created, and a positive time reverts to oldId afterwards.
	/// </summary>
	public void SwitchRole(int toId, float time = -1f)
	{
		if (playerId == toId)
		{
			return;
		}

		t_skinBean skinBean = GameDataManager.Instance.t_skinContainer.GetBean(toId);
		if(skinBean == null || string.IsNullOrEmpty(skinBean.model))
		{
			UnityEngine.Debug.LogError("切换角色失败：没有相应配置 t_skinBean id:" + toId);
			return;
		}

		oldId = playerId;
		playerId = toId;

		
		
		GameObject roleObj = null;
		// Every child is deactivated while searching, so only the chosen model ends up active.
		for (int i = 0; i < roleNode.transform.childCount; i++)
		{
			Transform child = roleNode.transform.GetChild(i);
			if(child.name == toId.ToString())
			{
				roleObj = child.gameObject;
			}
			child.gameObject.SetActive(false);
		}
		if (roleObj == null)
		{
			roleObj = ResHelper.CreateModel(skinBean != null ? skinBean.model : "role1", Vector3.zero, roleNode.transform);
		}

		if (roleObj != null)
		{
			roleObj.SetActive(true);
			weaponHangPos = hangPos.FindPos(toId, roleObj.transform);//换肤时字模型根据皮肤id提供挂点节点
			Transform roleShield = roleObj.transform.Find("roleShield");
			if (roleShield != null)
			{
				this.roleShield = roleShield.gameObject;
			}
			HideRoleShield();

			// An equipped weapon moves to the skin's hang point when its config names one other
			// than "0"; otherwise it sits 0.1 behind the weapon node.
			if (weapon.weaponObj != null)
			{//如果戴的有武器角色模型需要切换挂点
				if (Singleton.weaponHangPos != null && weapon.weaponConfig != null && !string.IsNullOrEmpty(weapon.weaponConfig.hangPos) && weapon.weaponConfig.hangPos != "0")
				{
					weapon.weaponObj.transform.ResetParent(weaponHangPos);//武器复制挂点位置
				}
				else
				{
					weapon.weaponObj.transform.ResetParent(weapon.transform, -Vector3.forward * 0.1f);//武器复制挂点位置
				}
			}
			

			this.roleObj = roleObj;
			skinRender = roleObj.transform.Find("skinRender").GetComponent<SkinnedMeshRenderer>();
			// The material follows invulnerability, so switching skin during super armor keeps the
			// bati look.
			skinRender.sharedMaterial = Resources.Load<Material>("Mat/skin_0" + toId + (unDeadCD > 0 ? "_bati" : string.Empty));
			
			roleObj.name = toId.ToString();
		}

		// A new switch cancels any pending revert before deciding whether to schedule another.
		LeanTween.cancel(roleTimer);
		if (time > 0)
		{
			roleTimer = LeanTween.delayedCall(time, ResetDefaultRole).uniqueId;
		}
	}

	/// <summary>
	/// Reverts to the previous skin; oldId becomes the skin just left.
	/// </summary>
	public void ResetDefaultRole()
	{
		SwitchRole(oldId,-1f);
	}



	public int weaponId = 1;
	public int oldWeaponId;

	/// <summary>
	/// 切换武器
	/// </summary>
	public void SwitchWeapon()
	{
		ResHelper.DestroyGameObject(ref pushSkillEft);
	}

	private void SetActiveRoleShield(bool isShow)
	{
		if (roleShield != null)
		{
			roleShield.SetActive(isShow);
		}
	}

	/// <summary>
	/// Any pending hide tween on the shield is cancelled first; with a positive delay the shield
	/// hides again after that many seconds.
	/// </summary>
	public void ShowRoleShield(float delayHide = 1)
	{
		LeanTween.cancel(roleShield);
		SetActiveRoleShield(true);
		if(delayHide > 0 && roleShield != null)
		{
			LeanTweenExt.delayedCall(roleShield.gameObject, delayHide, (object obj) =>
			{
				HideRoleShield();
			});
		}
	}

	public void HideRoleShield()
	{
		SetActiveRoleShield(false);
	}
}
