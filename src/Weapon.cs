/*
 * Holds the player's current weapon model and runs its skill attacks by spawning bullets and
 * moving them with LeanTween. SwitchWeapon loads a model from the weapon config. It caches the
 * model's AttackEffect, AttackBulletManager, SkillShake, collider, renderer and marker nodes, so
 * the skill methods do nothing useful until it has run. UseSkill plays the role animation through
 * Player.Singleton and maps the skill id to a trigger id. UseNormalSkillByWeapon then schedules
 * bullets, and HandleBulletMove routes each bullet to a tween routine chosen by its moveType. The
 * bullets list, bulletList and the skillTimer and skillAnimTimer ids are shared with StopSkill and
 * UseSkillCmp, which cancel or clean up whatever is still running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Data.Containers;
using Data.Beans;
using System.Collections.Generic;
using System;
using DG.Tweening;
using LoadRes;
public class Weapon : MonoBehaviour {
    public t_weaponBean weaponConfig;
    /// <summary>
    /// Runs before the first frame, so SwitchWeapon also adds WeaponHangPos itself in case it is
    /// called before Start. Resetting weaponId to -1 means the next SwitchWeapon to any real id is
    /// never skipped as a repeat.
    /// </summary>
    private void Start() {
        weaponId = -1;
        hangPos = gameObject.GetOrAddComponent<WeaponHangPos>();
        state = WeaponState.invalid;
    }
    public List<Bullet> bullets;
    public WeaponState state;
    public int skillId;
    public GameObject xifuObj;
    public GameObject xifuEnd;
    public Transform energyObj;
    public Transform bulletNode;
    public Transform pushObj;
    public Transform hitdownObj;
    public WeaponHangPos hangPos;
    /// <summary>
    /// LeanTween unique id of the running rotate or three-weapon skill; -1 means none is running,
    /// and StopSkill and the completion callbacks rely on that value.
    /// </summary>
    private int skillTimer = -1;
    /// <summary>
    /// Id returned by Player.PlayRoleAnim and later passed to LeanTween.cancel; a value above zero
    /// means the skill animation started, and UseSkillCmp sets it back to -1.
    /// </summary>
    private int skillAnimTimer = -1;
    private AttackBulletManager attackBullet;
    private AttackEffect attackEftMono;
    private SkillShake skillShake;
    public Transform normalEftNode;
    public GameObject normalSkillEft;
    public int oldWeaponId;
    private int weaponTimer;
    [HideInInspector]
    public GameObject weaponObj;
    public MeshCollider weaponCol;
    public Renderer weaponRender;
    /// <summary>
    /// Holder objects created by UseSkill_ThreeWeaponRotateFollow; each removes itself when its
    /// tween ends, and StopSkill cancels and destroys whatever is left.
    /// </summary>
    public List<GameObject> bulletList = new List<GameObject>();
    public void SetSkill(int skillId) {
        this.skillId = skillId;
    }
    public void SetWeaponState(WeaponState state) {
        this.state = state;
    }
    public void OnEnter(Collider collider) {
        // Neither handled state reacts to a collision, and invalid has no case, so this currently
        // has no effect.
        switch (state) {
            case WeaponState.normal:
                // do nothing
                break;
            case WeaponState.other:
                // do nothing
                break;
        }
    }
    public int weaponId = -1;

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="skillId"></param>
    public void UseSkill(int skillId) {
        // A second request is ignored while the player is still in a skill, so skills never
        // overlap.
        if (Player.Singleton.isSkilling) return;
        t_skillBean skillConfig = GameDataManager.Instance.t_skillContainer.GetBean(skillId);
        // Cancelling the earlier animation id stops its UseSkillCmp callback from running in the
        // middle of the new skill.
        LeanTween.cancel(skillAnimTimer);
        skillAnimTimer = -1;
        if (skillConfig != null)
            skillAnimTimer = Player.Singleton.PlayRoleAnim(skillConfig.attackAniName, UseSkillCmp, 0.3f, true, skillConfig.cd, 0.3f);
        // Push and hit-down objects are switched off only when the animation actually started;
        // UseSkillCmp switches them back on when it ends.
        if (skillAnimTimer > 0) {
            HandleBoxObjOnUseWeapon(true);
            Player.Singleton.StopJointTimer();
            BreakFixedJoint();
        }
        // Maps the config skill id to the trigger id that AttackBulletManager uses, for example 21
        // to 7 and 32 to 8. Ids not listed spawn no bullets but still shake, play audio and show
        // effects below.
        switch (skillId) {
            case 11:
                UseNormalSkillByWeapon(skillId, 4);
                break;
            case 12:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 21:
                UseNormalSkillByWeapon(skillId, 7);
                break;
            case 22:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 31:
                UseNormalSkillByWeapon(skillId, 6);
                break;
            case 32:
                UseNormalSkillByWeapon(skillId, 8);
                break;
            case 41:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 42:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 51:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 52:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 61:
                UseNormalSkillByWeapon(skillId, 2);
                break;
            case 62:
                UseNormalSkillByWeapon(skillId, 2);
                break;

        }
        ShakeSkill(skillId);

        if (skillConfig != null) {
            // The sound starts audioDelay seconds later; the closure holds skillConfig, so the
            // values come from the config found at the start of this call.
            LeanTween.delayedCall(skillConfig.audioDelay, () => {
                SingletonTemplate<AudioHelper>.Singleton.Play(skillConfig.audioName, 1, skillConfig.audioTime);
            });
        }
        Player.Singleton.HandleSkillEft(skillId);
        HandleSkillEft(skillId);
    }
    /// <summary>
    /// 停止技能
    /// </summary>
    public void StopSkill() {
        // Each step checks for null because these components exist only after SwitchWeapon has
        // loaded a model.
        if (skillShake != null) {
            skillShake.StopTimer();
        }
        if (attackEftMono != null) {
            attackEftMono.StopEftTimer();
        }
        // Turns colliders off before clearing the list so bullets that are still flying stop
        // hitting. Holders in bulletList are tween-cancelled before they are destroyed so their
        // completion callbacks never run; the weapon and drag animation that a running skill
        // timer would restore are restored here.
        foreach (var item in bullets) {
            item.EnableCollider(false);
        }
        bullets.Clear();
        // A value other than -1 means a rotate or three-weapon skill switched the drag animation
        // to useSkill, and the three-weapon skill also hid the weapon, so both are put back here
        // because the cancel below stops their own restore code.
        if (skillTimer != -1) {
            Player.Singleton.SetDragMoveAnim((int)RoleSpineAnim.walk, true);
            weaponObj.gameObject.SetActive(true);
        }
        LeanTween.cancel(skillTimer);
        skillTimer = -1;
        foreach (var item in bulletList) {
            LeanTween.cancel(item);
            ResHelper.DestroyGameObjectNoRef(item, true);
        }
        bulletList.Clear();
    }
    /// <summary>
    /// 处理技能效果
    /// </summary>
    public void HandleSkillEft(int skillId) {
        // Stops the previous effect timer before starting the new one, so effects from two skills
        // never run at once.
        if (attackEftMono == null) return;
        attackEftMono.StopEftTimer();
        attackEftMono.HandleSkill(skillId);
    }
    public void HandleBullet(int configSkill, int oldEnemySkillId) {
    }

    /// <summary>
    /// 使用技能武器动作结束
    /// </summary>
    public void UseSkillCmp() {
        // Completion callback that UseSkill passes to PlayRoleAnim. Only bullets that are not
        // clones and are flagged isDispose are hidden; the others finish their own tweens and only
        // leave the list.
        if (weaponCol != null) weaponCol.enabled = false;
        HandleBoxObjOnUseWeapon(false);
        foreach (var item in bullets) {
            if (!item.isClone && item.isDispose) {
                item.Hide();
            }
        }
        bullets.Clear();
        skillAnimTimer = -1;
        // While the player is stopped, it drops back to idle and the push object is hidden again,
        // because HandleBoxObjOnUseWeapon above may have just shown it.
        if (Player.Singleton.isStop) {
            Player.Singleton.PlayRoleAnim("idle", null, 0.8f);
            DisablePushObjForChanzi();
        }
    }

    public void DisablePushObjForChanzi() {
        // Only weapon ids 1 and 2 have a push object driven by this pair of methods; other weapons
        // are left as they are.
        if (weaponId != 1 && weaponId != 2)
            return;
        if (pushObj == null)
            return;
        pushObj.gameObject.SetActive(false);
    }

    public void AblePushObjForChanzi() {
        if (weaponId != 1 && weaponId != 2)
            return;
        if (pushObj == null)
            return;
        pushObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 使用武器技能
    /// </summary>
    public void UseWeaponSkill() {
    }

    /// <summary>
    /// While a weapon skill is running, both objects are hidden. Afterward pushObj comes back only
    /// if the bullet manager has isPushOnMove set. Player.IsHitDownActive mirrors hitdownObj and is
    /// false when the weapon has none.
    /// </summary>
    public void HandleBoxObjOnUseWeapon(bool isUseWeapon) {
        if (pushObj != null) {
            pushObj.gameObject.SetActive(!isUseWeapon && attackBullet.isPushOnMove);
        }
        if (hitdownObj != null) {
            hitdownObj.gameObject.SetActive(!isUseWeapon);
            Player.IsHitDownActive = !isUseWeapon;
            return;
        }
        Player.IsHitDownActive = false;
    }

    public void DestroyBullet() {
        bullets.Clear();
    }

    public void ShakeSkill(int configSkillId) {
        if (skillShake == null) return;
        skillShake.ShakeSkill(configSkillId);
    }

    public void UseNormalSkillByWeapon(int configSkillId, int triggerSkillId) {
        if (attackBullet == null) return;
        // The main bullet fires after the delay from GetDelay, and each extra BulletInfo fires
        // after its own delay. A skill with two entries delayed 0.1 and 0.2 therefore yields three
        // bullets in total.
        SkillInfo info = attackBullet.GetBulletInfo(configSkillId);
        LeanTween.delayedCall(attackBullet.GetDelay(info), () => {
            Bullet bullet = attackBullet.HandleSkill(configSkillId, triggerSkillId);
            HandleBulletMove(bullet, configSkillId, triggerSkillId);
        });
        if (info.bulletList != null && info.bulletList.Count > 0) {
            for (int i = 0; i < info.bulletList.Count; i++) {
                // bInfo is declared inside the loop, so each delayed closure keeps its own entry
                // and not the last one.
                BulletInfo bInfo = info.bulletList[i];
                LeanTween.delayedCall(bInfo.delay, () => {
                    Bullet bullet = attackBullet.GetBulletByInfo(bInfo, info, triggerSkillId);
                    HandleBulletMove(bullet, configSkillId, triggerSkillId);
                });
            }
        }
    }

    public void HandleBulletMove(Bullet b, int configSkillId, int triggerSkillId) {
        // Registering the bullet first lets UseSkillCmp and StopSkill reach it whichever motion it
        // gets; a moveType with no case is registered but never moved.
        bullets.Add(b);
        switch (b.moveType) {
            case BulletAnimType.moveStraight:
                MoveStraight(b, true);
                break;
            case BulletAnimType.rotateAroundRole:
                UseRotate(b, configSkillId, triggerSkillId, b.bulletInfo.liveTime);
                break;
            case BulletAnimType.moveCurveWithRotate:
                UsesSkill_PushRotateKill(b, configSkillId, triggerSkillId, true);
                break;
            case BulletAnimType.moveThreeWeaponRotateFollow:
                UseSkill_ThreeWeaponRotateFollow(b, configSkillId, triggerSkillId, true);
                break;
            case BulletAnimType.moveStraightDismiss:
                UseSkill_WeaponFlyOut(b, configSkillId, triggerSkillId, b.bulletInfo.bulletCount, false);
                break;
            case BulletAnimType.moveStraightInWorld:
                MoveStraightInWorld(b);
                break;
        }
    }

    /// <summary>
    /// The target is fixed in world space when the bullet is launched, so it flies on a straight
    /// line and does not follow the player. MoveStraight instead parents the bullet to the player
    /// and moves local Z, so that bullet moves along with the player.
    /// </summary>
    public void MoveStraightInWorld(Bullet bullet) {
        if (bullet == null) return;
        bullet.transform.position = Player.Singleton.transform.position;
        // Kills any tween still running on a reused bullet so that two motions never fight over
        // its position.
        LeanTween.cancel(bullet.gameObject);
        Vector3 target = Player.Singleton.transform.TransformPoint(Vector3.forward * bullet.bulletMoveDis);
        bullet.transform.forward = Player.Singleton.transform.forward;
        // At the end the collider goes off before the bullet is hidden, returned to its original
        // parent and offered for destruction.
        LeanTweenExtension.LeanMove(bullet.gameObject, target, bullet.goOutTime).setEase(LeanTweenType.linear).setOnComplete(() => {
            bullet.EnableCollider(false);
            bullet.gameObject.SetActive(false);
            bullet.ResetOriginParent();
            bullet.TryDestroySelf();
            bullet = null;
        });
    }

    public void MoveStraight(Bullet bullet, bool isResetParent = true) {
        if (bullet == null) return;
        TransformExtensionOrigin.ResetParent(bullet.transform, Player.Singleton.transform);
        bullet.transform.position = Player.Singleton.transform.position;
        LeanTween.cancel(bullet.gameObject);
        LeanTweenExtension.LeanMoveLocalZ(bullet.gameObject, bullet.bulletMoveDis, bullet.goOutTime).setEase(LeanTweenType.linear).setOnComplete(() => {
            bullet.EnableCollider(false);
            bullet.gameObject.SetActive(false);
            bullet.ResetOriginParent();
            bullet.TryDestroySelf();
            bullet = null;
        });
    }

    public void LeanMove(Vector3 from, Vector3 to, float time, Transform target, Func<bool> cancelAtion, Action onCmp) {
        // Interpolates only in the XZ plane: each update copies the target's current local y into
        // both ends, so height changes made elsewhere during the move are kept. The lerp runs over
        // a fixed 0.3 seconds.
        LeanTweenExt.MoveBody(target, 0.3f, (float val) => {
            from.y = target.localPosition.y;
            to.y = from.y;
            Vector3 pos = Vector3.Lerp(from, to, val);
            target.localPosition = pos;
        }, cancelAtion, onCmp, LeanTweenType.linear);
    }

    public void UsesSkill_PushRotateKill(Bullet bullet, int configSkillId, int triggerSkillId, bool isRotate) {
        // A temporary pivot at the weapon's position under the player carries the weapon. Starting
        // at local yaw 80 and turning -160 makes the weapon sweep from +80 to -80 degrees over
        // goOutTime plus goBackTime, for example 0.3 + 0.2 = 0.5 seconds.
        GameObject emptyObj = ResHelper.CreateModel("Bullet/EmptyObj", weaponObj.transform.position, Player.Singleton.transform, false);
        weaponObj.transform.SetParent(emptyObj.transform);
        weaponObj.transform.rotation = Quaternion.identity;
        TransformExtensionOrigin.setLocalRotationY(emptyObj.transform, 80f);
        LeanTweenExtension.LeanRotateAroundLocal(emptyObj, Vector3.up, -160f, bullet.goOutTime + bullet.goBackTime);
        if (isRotate) {
            // 1080 degrees is three full spins over the same time as the sweep.
            LeanTweenExtension.LeanRotateAroundLocal(weaponObj.transform, Vector3.up, 1080f, bullet.goOutTime + bullet.goBackTime);
        }
        LeanTween.cancel(bullet.gameObject);
        bullet.EnableCollider(true);
        // The weapon goes out bulletMoveDis along the pivot's local Z and then comes back. Only
        // after the return is it hung back on Player.weaponHangPos and the pivot destroyed, so the
        // pivot must outlive both tweens.
        LeanTweenExtension.LeanMoveLocalZ(weaponObj.transform, bullet.bulletMoveDis, bullet.goOutTime).setEase(LeanTweenType.linear).setOnComplete(() => {
            bullet.EnableCollider(true);
            bullet.gameObject.SetActive(false);
            LeanTweenExtension.LeanMoveLocalZ(weaponObj.transform, 0f, bullet.goBackTime).setEase(LeanTweenType.linear).setOnComplete(() => {
                bullet.EnableCollider(false);
                bullet.gameObject.SetActive(false);
                TransformExtensionOrigin.ResetParent(weaponObj.transform, Player.Singleton.weaponHangPos);
                bullet.TryDestroySelf();
                bullet = null;
                ResHelper.DestroyGameObject(ref emptyObj, true);
            });
        });
    }

    public void handleBulletRotateFollow(Bullet b, Transform parent, int index, int max = 3) {
        if (b == null) return;
        // Each bullet starts at the holder's centre with yaw index/max*360, so indices 1, 2 and 3
        // with max 3 give 120, 240 and 360 degrees, evenly spread.
        TransformExtensionOrigin.ResetParent(b.transform, parent, Vector3.zero);
        TransformExtensionOrigin.setLocalRotationY(b.transform, (float)index / max * 360f);
        // 7200 degrees over 5 seconds is twenty turns, lasting as long as the holder's 5-second
        // rotation.
        LeanTweenExtension.LeanRotateAroundLocal(b.transform, Vector3.up, 7200f, 5f);
        b.EnableCollider(true);
        // The outward offset is the bullet's forward times bulletMoveDis, turned into the parent's
        // local space so that the move works in local coordinates.
        LeanTweenExtension.LeanMoveLocal(b.transform, parent.InverseTransformDirection(b.transform.forward * b.bulletMoveDis), 0.5f);
    }

    public void UseSkill_ThreeWeaponRotateFollow(Bullet bullet, int configSkillId, int triggerSkillId, bool isRotate) {
        // The holder has no parent and is kept 2.5 units above the player by FollowTarget. The
        // weapon is hidden and the drag animation switched to useSkill until the 5-second rotation
        // (-1440 degrees, four turns) completes.
        GameObject emptyObj = ResHelper.CreateModel("Bullet/EmptyObj", Player.Singleton.transform.position + Vector3.up * 2.5f, null, false);
        emptyObj.GetOrAddComponent<FollowTarget>().SetTarget(Player.Singleton.transform, Vector3.zero);
        Player.Singleton.SetDragMoveAnim((int)RoleSpineAnim.useSkill, true);
        weaponObj.gameObject.SetActive(false);
        LeanTween.cancel(skillTimer);
        bulletList.Add(emptyObj);
        // skillTimer keeps this rotation's id, so UseRotate, a repeat of this skill or StopSkill
        // can cancel it; the completion code destroys the leftovers and restores walk and the
        // weapon.
        skillTimer = LeanTweenExtension.LeanRotateAroundLocal(emptyObj, Vector3.up, -1440f, 5f).setOnComplete(() => {
            for (int i = 0; i < emptyObj.transform.childCount; i++) {
                ResHelper.DestroyGameObjectNoRef(emptyObj.transform.GetChild(i).gameObject, true);
            }
            bulletList.Remove(emptyObj);
            ResHelper.DestroyGameObjectNoRef(emptyObj, true);
            Player.Singleton.SetDragMoveAnim((int)RoleSpineAnim.walk, true);
            weaponObj.gameObject.SetActive(true);
            skillTimer = -1;
        }).uniqueId;
        // Tied to emptyObj, so StopSkill's LeanTween.cancel on the holder stops this call as well.
        // At 4.5 seconds each bullet is pulled back to the centre over the last 0.5 seconds and
        // destroyed.
        LeanTween.delayedCall(emptyObj, 4.5f, () => {
            for (int i = 0; i < emptyObj.transform.childCount; i++) {
                Transform item = emptyObj.transform.GetChild(i);
                LeanTweenExtension.LeanMoveLocal(item, Vector3.zero, 0.5f).setOnComplete(() => {
                    ResHelper.DestroyGameObjectNoRef(item.gameObject, true);
                });
            }
        });
        handleBulletRotateFollow(bullet, emptyObj.transform, 1, 3);
        // The passed bullet takes index 1, and clones loaded by the bullet's info name take
        // indices 2 and 3, giving three bullets.
        for (int i = 2; i < 4; i++) {
            Bullet clone = ResHelper.CreateModel("Bullet/" + bullet.bulletInfo.bInfo.name, Vector3.zero, emptyObj.transform, true).GetComponent<Bullet>();
            handleBulletRotateFollow(clone, emptyObj.transform, i, 3);
        }
    }

    public void UseSkill_WeaponFlyOut(Bullet b, int configSkillId, int triggerSkillId, int count, bool isRotate = false) {
        for (int i = 0; i < count; i++) {
            // Bullet 0 reuses the one passed in, and every further bullet comes from a new
            // HandleSkill call on the bullet manager.
            Bullet bullet = i > 0 ? attackBullet.HandleSkill(configSkillId, triggerSkillId) : b;
            // Directions are spread evenly around the player's facing; count 4 gives 0, 90, 180
            // and 270 degrees.
            Vector3 dir = Quaternion.AngleAxis((float)i / count * 360f, Vector3.up) * Player.Singleton.transform.forward;
            // Bullets start one unit above the player and fly bulletMoveDis in world space over
            // goOutTime.
            bullet.transform.position = Player.Singleton.transform.position + Vector3.up;
            bullet.transform.forward = dir;
            LeanTween.cancel(bullet.gameObject);
            LeanTweenExtension.LeanMove(bullet.gameObject, bullet.transform.position + dir * bullet.bulletMoveDis, bullet.goOutTime).setEase(LeanTweenType.linear).setOnComplete(() => {
                bullet.EnableCollider(false);
                bullet.gameObject.SetActive(false);
                bullet.ResetOriginParent();
                bullet.TryDestroySelf();
            });
        }
    }

    public void UsesSkill_PushRotateKill2(Bullet bullet, int configSkillId, int triggerSkillId, bool isRotate) {
        // Looks up the skill data by trigger id. When there is no bullet, or the bullet belongs to
        // another skill, the bullets list is cleared and a new bullet is loaded under the weapon
        // with its BoxCollider centred.
        SkillData data = SkillDataComp.Singleton.GetData(triggerSkillId);
        if (bullet == null || bullet.skillId != data.id) {
            DestroyBullet();
            bullet = ResHelper.CreateModel("Bullet/" + data.bullet, Player.Singleton.transform.position, weaponObj.transform, false).GetOrAddComponent<Bullet>();
            BoxCollider box = bullet.GetComponent<BoxCollider>();
            if (box == null) {
                Debug.LogError("Fetal error;bullet box collider can not be null");
            } else {
                box.center = Vector3.zero;
            }
        }
        bullet.InitInfo(configSkillId, triggerSkillId, null, 1);
        bullet.EnableCollider(true);
        // Bullet and weapon each go out data.moveDis in 0.3 seconds and back in 0.3 seconds, so
        // the optional 1080-degree spin over 0.6 seconds lines up with the full trip.
        LeanTweenExtension.LeanMoveLocalZ(bullet.transform, data.moveDis, 0.3f).setEase(LeanTweenType.linear).setOnComplete(() => {
            bullet.EnableCollider(false);
            bullet.gameObject.SetActive(false);
            LeanTweenExtension.LeanMoveLocalZ(bullet.transform, 0f, 0.3f).setEase(LeanTweenType.linear).setOnComplete(() => {
                bullet.EnableCollider(false);
                bullet.gameObject.SetActive(false);
            });
        });
        if (isRotate) {
            LeanTweenExtension.LeanRotateAroundLocal(weaponObj.transform, Vector3.up, 1080f, 0.6f);
        }
        LeanTweenExtension.LeanMoveLocalZ(weaponObj.transform, data.moveDis, 0.3f).setEase(LeanTweenType.linear).setOnComplete(() => {
            bullet.EnableCollider(false);
            bullet.gameObject.SetActive(false);
            LeanTweenExtension.LeanMoveLocalZ(weaponObj.transform, 0f, 0.3f).setEase(LeanTweenType.linear).setOnComplete(() => {
                bullet.EnableCollider(false);
                // The weapon's local rotation is reset after the return, so leftover rotation from
                // the spin does not stay on the weapon.
                weaponObj.transform.localRotation = Quaternion.identity;
                bullet.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Keeps an orbiting bullet alive by switching the player into drag-move animation useSkill, then
    /// restores walk and turns the collider off when the timer ends. Only one skillTimer is
    /// tracked, so starting this cancels any earlier skill timer.
    /// </summary>
    public void UseRotate(Bullet b, int configSkillId, int triggerSkillId, float time) {
        Bullet bullet = b;
        bullet.InitInfo(configSkillId, triggerSkillId, null, 1);
        Player player = Player.Singleton;
        player.SetDragMoveAnim((int)RoleSpineAnim.useSkill, true);
        float length = Player.Singleton.GetRoleAnimLength("skill");
        LeanTween.cancel(skillTimer);
        // The delay rounds the live time down to whole skill-animation loops and ends 0.3 seconds
        // early; with a 1.2-second animation and time 5, (int)(5/1.2) is 4, so the delay is 4.8 -
        // 0.3 = 4.5 seconds.
        skillTimer = LeanTween.delayedCall(length * (int)(time / length) - 0.3f, () => {
            if (bullet != null) {
                bullet.EnableCollider(false);
            }
            player.SetDragMoveAnim((int)RoleSpineAnim.walk, true);
            skillTimer = -1;
        }).setEase(LeanTweenType.linear).uniqueId;
    }
    public void SetWeaponState(int isable) {
    }

    public int GetCurXifuCount() {
        // Counts the objects currently parented under the xifu node.
        return xifuObj.transform.childCount;
    }

    public GameObject GetNormalSkillEft() {
        // Uses the effect found under normalEft by SwitchWeapon and creates one under
        // normalEftNode only when none was found.
        if (normalSkillEft == null) {
            normalSkillEft = ResHelper.CreateEft("effect_sweeper_in", Vector3.zero, normalEftNode, true);
        }
        return normalSkillEft;
    }
    public void ActiveXiFu(bool active) {
        GetNormalSkillEft().gameObject.SetActive(active);
        if (xifuObj != null) {
            xifuObj.SetActive(active);
            if (xifuEnd != null) {
                xifuEnd.SetActive(active);
            }
            // Children are collected into a list first and ExitXifu is called afterward, so the
            // indexed walk over the children finishes before any ExitXifu call runs.
            if (!active) {
                List<GameObject> children = new List<GameObject>();
                for (int i = 0; i < xifuObj.transform.childCount; i++) {
                    children.Add(xifuObj.transform.GetChild(i).gameObject);
                }
                if (children != null && children.Count > 0) {
                    foreach (var item in children) {
                        Enemy e = item.GetComponent<Enemy>();
                        if (e != null) e.ExitXifu();
                    }
                }
            }
        }
    }
    public void ActiveDazhao(bool active) {
        if (energyObj != null) {
            energyObj.gameObject.SetActive(active);
        }
    }

    // 大招槽的动画计时器
    private int energyTimer = -1;
    /// <summary>
    /// 设置技能能量值
    /// </summary>
    /// <param name="energy">Energy.</param>
    /// <param name="isAnim">If set to <c>true</c> is anim.</param>
    public void SetEnergy(float energy, bool isAnim) {
        if (energyObj != null) {
            // Energy is raised to at least 10, and the bar width is energy/100 capped at 1: 5
            // shows 0.1 and 150 shows 1. This floor is applied only when energyObj exists, so the
            // shader value below uses the raw energy otherwise.
            energy = Mathf.Max(10, energy);
            float size = Mathf.Min(energy / 100, 1);
            energyObj.transform.localScale = new Vector3(size, 1, 1);
        }
        if (weaponRender != null) {
            if (isAnim) {
                LeanTween.cancel(energyTimer);
                // Animates _FlowValue from its current value to (100 - energy)/100 over one
                // second. The earlier energy tween is cancelled first so that two tweens never
                // write the value together.
                energyTimer = LeanTween.value(weaponRender.gameObject, weaponRender.material.GetFloat("_FlowValue"), (100 - energy) / 100, 1).setOnUpdate((float t) => {
                    weaponRender.material.SetFloat("_FlowValue", t);
                }).uniqueId;
            } else {
                LeanTween.cancel(energyTimer);
                weaponRender.material.SetFloat("_FlowValue", (100 - energy) / 100);
            }
        }
    }
    public void SwitchWeapon(int toId, float time = -1, bool isForce = false) {
        // A repeat switch to the same id is ignored unless isForce is set.
        if (weaponId == toId && !isForce) {
            return;
        }
        if (hangPos == null) {
            hangPos = this.gameObject.GetOrAddComponent<WeaponHangPos>();
        }
        weaponConfig = GameDataManager.Instance.t_weaponContainer.GetBean(toId);
        // With no config or no model name, the error is logged and the current weapon, timers and
        // ids stay as they were.
        if (weaponConfig == null || string.IsNullOrEmpty(weaponConfig.model)) {
            Debug.LogError("切换武器失败：没有相应配置 weaponId:" + toId);
            return;
        }
        GameObject weaponObj = null;
        if (weaponObj == null) {
            // The model hangs on Player.weaponHangPos when the config gives a hang position other
            // than empty or "0". Otherwise it goes under this object, 0.1 units back.
            if (Player.Singleton.weaponHangPos != null && !string.IsNullOrEmpty(weaponConfig.hangPos) && weaponConfig.hangPos != "0") {
                weaponObj = ResHelper.CreateModel("weapon/" + weaponConfig.model, Vector3.zero, Player.Singleton.weaponHangPos, true);
            } else {
                weaponObj = ResHelper.CreateModel("weapon/" + weaponConfig.model, -Vector3.forward * 0.1f, this.transform, true);
            }
        }
        if (weaponObj != null) {
            weaponObj.SetActive(true);
            hangPos.UpdateHangPos(weaponObj.transform);
            attackEftMono = weaponObj.GetComponent<AttackEffect>();
            attackBullet = weaponObj.GetOrAddComponent<AttackBulletManager>();
            skillShake = weaponObj.GetOrAddComponent<SkillShake>();
            // The first child of the model is taken as the mesh part that carries the collider and
            // renderer.
            weaponCol = weaponObj.transform.GetChild(0).gameObject.GetOrAddComponent<MeshCollider>();
            weaponRender = weaponObj.transform.GetChild(0).GetComponentInChildren<Renderer>();
            normalEftNode = weaponObj.transform.Find("normalEft");
            if (normalEftNode != null) {
                Transform eftNode = normalEftNode.GetChild(0);
                if (eftNode != null) {
                    normalSkillEft = eftNode.gameObject;
                }
            }
            HandleWeaponInfo(weaponObj.transform.Find("weaponInfo"));
            // Components are cached from the new model before the old one is destroyed below, so
            // for the whole switch the fields point at the new weapon.
            BreakFixedJoint();
        }
        oldWeaponId = weaponId;
        weaponId = toId;
        if (this.weaponObj != null) {
            ResHelper.DestroyGameObject(ref this.weaponObj, false);
        }
        this.weaponObj = weaponObj;
        // Cancelling first stops an earlier temporary switch from reverting this one.
        LeanTween.cancel(weaponTimer);
        if (time > 0) {
            // SwitchWeapon(5, 10) from weapon 1 sets oldWeaponId to 1 and switches back to 1 after
            // 10 seconds. That revert in turn records 5 as oldWeaponId.
            weaponTimer = LeanTween.delayedCall(time, ResetDefaultWeapon).uniqueId;
        }
        // The new model takes the player's current weapon scale.
        SetWeaponScale(Player.Singleton.weaponScale);
    }
    public void BreakFixedJoint() {
    }
    public void AddFixedJoint() {
    }
    public void HandleWeaponInfo(Transform weaponInfoNode) {
        if (weaponInfoNode == null) return;
        // The push object stays active only if it was active in the prefab and the bullet manager
        // has isPushOnMove set.
        pushObj = weaponInfoNode.Find("pushPos/pushObj");
        if (pushObj != null) {
            pushObj.gameObject.SetActive(pushObj.gameObject.activeSelf && attackBullet.isPushOnMove);
        }
        hitdownObj = weaponInfoNode.Find("hitdownObj");
        if (hitdownObj != null) {
            Player.IsHitDownActive = hitdownObj.gameObject.activeSelf;
        } else {
            Player.IsHitDownActive = false;
        }
        xifuObj = weaponInfoNode.Find("xifu")?.gameObject;
        xifuEnd = weaponInfoNode.Find("xifuEnd").gameObject;
        // A newly loaded weapon starts with its xifu visuals and effect switched off.
        ActiveXiFu(false);
        bulletNode = weaponInfoNode.Find("bulletNode");
        energyObj = weaponInfoNode.Find("effect_weapon_energy");
        // The energy effect starts hidden; ActiveDazhao shows it.
        if (energyObj != null) {
            energyObj?.gameObject.SetActive(false);
        }
        // The player's back nodes are replaced on every switch and become null when the new weapon
        // has none.
        Player.Singleton.backLeftNode = weaponInfoNode.Find("backLeftNode")?.gameObject;
        Player.Singleton.backRightNode = weaponInfoNode.Find("backRightNode")?.gameObject;
    }
    public void ResetPushPos() {
    }
    public void ResetDefaultWeapon() {
        // Switches back to the weapon held before the last switch; SwitchWeapon's timer calls it
        // when a temporary weapon runs out.
        SwitchWeapon(oldWeaponId);
    }

    public void Hide() {
        // The model may be parented under the player's hang position and not under this object, so
        // it is hidden on its own as well.
        if (weaponObj != null) {
            weaponObj.SetActive(false);
        }
        this.gameObject.SetActive(false);
    }

    public void Show() {
        if (weaponObj != null) {
            weaponObj.SetActive(true);
        }
        this.gameObject.SetActive(true);
    }

    public void SetWeaponScale(float scale) {
        // Does nothing before a model has been loaded.
        if (weaponObj == null) return;
        weaponObj.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Stored by SetWeaponState and read by OnEnter; Start sets it to invalid.
    /// </summary>
    public enum WeaponState {
        invalid = 0,
        normal = 1,
        other = 2,
    }
}
