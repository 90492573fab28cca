/*
 * Shows the next weapon to unlock, held by the character in the skin stored under CUR_SKIN, after
 * a round. The player can take it by watching a video ad or skip it. Both choices wait half a
 * second, start the next round through PushGameCtr and close the window. nextWeapon is chosen when
 * the window is shown and is read by the button handlers and OnHide, so those handlers rely on
 * OnShown having run first. Hiding destroys the preview models and, unless the old flow is enabled
 * on DebugTool, grants the weapon and opens FruitWindow.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Threading.Tasks;
using UnityEngine.UI;
using Data.Beans;

public class WeaponUnlockWindow : BaseWindow
{
    #region 成员

    UIExport_WeaponUnlockWindowByName uis;

    /// <summary>
    /// Set by ShowModel on every show and shared by the button handlers and OnHide.
    /// </summary>
    private t_weaponBean nextWeapon;

    /// <summary>
    /// Preview instances owned by this window: replaced in LoadWeaponModel and destroyed in OnHide.
    /// </summary>
    GameObject playerModel;

    GameObject weaponModel;

    #endregion 成员

    public WeaponUnlockWindow() : base(WinResConfig.WeaponUnlockWindow.comName)
    {
    }

    protected override void OnInit()
    {
        SingletonTemplate<UIManager>.Singleton.LoadPackage("Battle");
        contentPane = SingletonTemplate<UIManager>.Singleton.CreateUIPage(WinResConfig.WeaponUnlockWindow.package, WinResConfig.WeaponUnlockWindow.comName);
        uis = new UIExport_WeaponUnlockWindowByName(contentPane);
        // Skipping and the no-thanks button share a handler, so both defer the weapon instead of
        // granting it.
        uis.nextBtn.onClick.Set(OnClickNextBtn);
        uis.noThanksBtn.onClick.Set(OnClickNextBtn);
        uis.adBtn.onClick.Set(OnTapWeaponUnlock);
    }

    public void OnClickNextBtn()
    {


        if (this.nextWeapon != null)
        {
            int curLevel = SingletonTemplate<GameData>.Singleton.GetUnlockWeaponMaxLevel();
            // Skipping moves this weapon's unlock level to the current highest unlock level plus
            // weaponUnlockInterval, e.g. a maximum of 10 and an interval of 5 store 15.
            SingletonTemplate<GameData>.Singleton.SetUnlockWeaponLevel(this.nextWeapon.t_id, curLevel + SingletonTemplate<GameData>.Singleton.weaponUnlockInterval);
        }

        NextGame();
    }

    public async void NextGame()
    {
        // The half-second delay runs before the next round starts and the window closes; as an
        // async void method, callers return at once.
        await Task.Delay(System.TimeSpan.FromSeconds(0.5f));
        PushGameCtr.Singleton.NextStart();
        CloseWin();
    }


    public void CloseWin()
    {
        SingletonTemplate<UIManager>.Singleton.CloseWindow(typeof(WeaponUnlockWindow));
    }

    protected override void OnShown()
    {
        // Controller page 1 is selected when the old unlock flow is on, page 0 otherwise.
        uis.isHaveAdCtr.SetSelectedIndex(DebugTool.Singleton.UseOldUnlockWeapon == true ? 1 : 0);
        ShowModel();
    }

    public void ShowModel()
    {
        nextWeapon = SingletonTemplate<GameData>.Singleton.GetNextUnlcokWeapon();
        // Loads the UI variant of the weapon model, named by appending UI to its model path, with
        // idle plus the weapon's anim suffix as the clip.
        LoadWeaponModel(nextWeapon.model + "UI", "idle", nextWeapon.anim);
    }



    public void OnTapWeaponUnlock()
    {
        // UnlockWeaponSuccess runs only from the ad callback, so the weapon is granted only when
        // Stark invokes that callback.
        Singleton<Stark>.Instance.ShowVideoAd(
            () =>
            {
                UnlockWeaponSuccess();
            }
        );
    }


    public void UnlockWeaponSuccess()
    {
        // This decrement is paired with the increment in OnHide.
        SingletonTemplate<GameData>.Singleton.DataCurWeaponUnlockIndex--;
        if (this.nextWeapon != null)
        {
            // Equips the weapon as current, marks it unlocked and records its unlock level before
            // Player re-checks its skin and weapon.
            SingletonTemplate<GameData>.Singleton.SetValue((int)EVENT.CUR_WEAPON, nextWeapon.t_id);
            SingletonTemplate<GameData>.Singleton.SetUnlockWeapon(nextWeapon.t_id);
            SingletonTemplate<GameData>.Singleton.SetCurWeaponUnlockLevel(nextWeapon.unlockLevel);
        }

        Player.Singleton.CheckSwitchSkinOrWeapon();

        NextGame();
    }

    /// <summary>
    /// 获得下一个解锁武器
    /// </summary>
    /// <param name="CurLevel"></param>
    /// <returns></returns>
    public t_weaponBean GetNextUnlockWeapon(int CurLevel)
    {
        // Returns the first weapon in container list order whose unlockLevel is at least CurLevel,
        // or null if there is none; e.g. levels 3, 5 and 8 with CurLevel 4 yield the weapon at 5.
        List<t_weaponBean> t_weaponBeans = Data.Containers.GameDataManager.Instance.t_weaponContainer.getList();
        t_weaponBean weapon = null;
        for (int i = 0; i < t_weaponBeans.Count; i++)
        {
            weapon = t_weaponBeans[i];
            if (CurLevel <= weapon.unlockLevel)
            {
                return weapon;
            }
        }
        return null;
    }

    protected override void OnHide()
    {
        // Advances the unlock index on every hide; on the ad path UnlockWeaponSuccess has already
        // decremented it.
        SingletonTemplate<GameData>.Singleton.DataCurWeaponUnlockIndex++;
        ResHelper.DestroyGameObject(ref weaponModel);
        ResHelper.DestroyGameObject(ref playerModel);
        UIManager.DestroyUIEft(uis.effectGraph);

        // In the new flow, hiding also grants the weapon and hands its id to FruitWindow as
        // Msg_Fruit_RewardId.
        if (!DebugTool.Singleton.UseOldUnlockWeapon)
        {
            //发放水果
            SingletonTemplate<GameData>.Singleton.SetUnlockWeapon(nextWeapon.t_id);
            SingletonTemplate<UIManager>.Singleton.OpenWindow(WinResConfig.FruitWindow.comName, UILayer.HUD);
            SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.FruitWindow.comName, (int)MsgID.Msg_Fruit_RewardId, nextWeapon.t_id);
        }
    }

    protected override void OnClose()
    {
        return;
    }

    public override void HandleMessage(int msgId, object para)
    {
    }

    public void LoadWeaponModel(string modelName, string anim, string weaponAnim)
    {
        Debug.LogError("LoadWeaponModel : " + modelName);
        // The previewed character uses the skin id stored under CUR_SKIN, default 0. With no
        // matching skin, nothing is shown.
        t_skinBean skinBean = Data.Containers.GameDataManager.Instance.t_skinContainer.GetBean(SingletonTemplate<GameData>.Singleton.GetValue((int)EVENT.CUR_SKIN, 0));
        if (skinBean == null)
        { return; }
        // The previous preview is destroyed before a new one is created, so repeated calls do not
        // stack models.
        ResHelper.DestroyGameObject(ref playerModel);
        playerModel = ResHelper.CreateModel(skinBean.model, Vector3.zero);
        if (playerModel == null)
        {
            Debug.LogError("can not find player model");
            return;
        }
        ResHelper.DestroyGameObject(ref weaponModel);
        weaponModel = ResHelper.CreateModel("weapon/" + modelName, Vector3.zero, null, false);
        if (weaponModel != null)
        {
            // When hang point 1 exists the weapon is parented to it; otherwise it is only moved to
            // the weapon child's position and turned 180 degrees on Y, without parenting.
            Transform weaponTransform = RoleHangPos.FindWeaponPos(1, playerModel.transform);
            if (weaponTransform !=null)
            {
                weaponModel.transform.ResetParent(weaponTransform);
            }
            else
            {
                //这里一定是3d武器，不过挂点找不到，需要找到一个挂点的位置
                Transform t = playerModel.transform.Find("weapon");
                if (t != null)
                {
                    weaponModel.transform.position = t.position;
                }
                weaponModel.transform.setLocalRotationY(180);
            }
        }
        // The animation plays even when the weapon model failed to load.
        PlayRoleAnim(playerModel, anim, weaponAnim);
    }

    /// <summary>
    /// 播放具有武器类型的动画
    /// </summary>
    /// <param name="role"></param>
    /// <param name="anim"></param>
    /// <param name="weaponAnim"></param>
    public void PlayRoleAnim(GameObject role, string anim, string weaponAnim)
    {

        if (role == null)
        { return; }

        Animation animation = role.GetComponentInChildren<Animation>();
        animation.playAutomatically = false;
        // A non-empty weaponAnim is appended to the clip name, e.g. idle and Gun give idleGun; a
        // clip that does not exist is skipped below.
        if (!String.IsNullOrEmpty(weaponAnim))
        {
            anim = anim + weaponAnim;
        }
        role.gameObject.SetActive(true);
        UIManager.ShowObj(role, uis.effectGraph, 500, true);

        // Rotates the stored playerModel rather than role; the two are the same for the call from
        // LoadWeaponModel.
        playerModel.transform.setLocalRotationY(180);
        AnimationClip clip = animation.GetClip(anim);
        if (clip != null)
        {
            animation.Play(anim);
            Debug.LogError("clip:" + clip);
        }
    }

    public void LoadPlayer(string modelName, string anim, string weaponAnim)
    {
    }
}
