/*
 * Shows the end-of-level result panel. HandleMessage gets a WIN or IDLE message, selects page 0 or
 * 1 of stateCtr, and fills the panel through ShowSuccess or ShowFail. On a win, ShowUnlockWeapon
 * animates progress toward the next weapon unlock. When that bar fills, it closes this window and
 * then opens the weapon unlock window, and it sets isHaveShowFruit so that OnHide does not also
 * open the fruit window. The buttons send control back to PushGameCtr to go to the next level,
 * continue after a video ad, or restart, and each one closes this window.
 */
using System.Collections.Generic;
using DG.Tweening;
using Data.Beans;
using Data.Containers;
using Data;
using FairyGUI;
using UnityEngine;

public class GameEndWindow : BaseWindow
{

	/// <summary>
	/// Named accessors over contentPane's children. They are created in OnInit, so every other
	/// method depends on OnInit having run first.
	/// </summary>
	private UIExport_GameEndWindowByName uis;

	public GameEndWindow() : base("GameEndWindow")
	{
	}

	protected override void OnInit()
	{
        // The Battle package is loaded before the page is created from this window's own package.
        UIManager.Singleton.LoadPackage("Battle");
		contentPane = UIManager.Singleton.CreateUIPage(WinResConfig.GameEndWindow.package, WinResConfig.GameEndWindow.comName);
		uis = new UIExport_GameEndWindowByName(contentPane);

        uis.nextBtn.onClick.Set(NextGame);
        uis.goldNextBtn.onClick.Set(GoldFailNextGame);
        // The coming-soon images start hidden and only appear when ShowUnlockWeapon finds no
        // weapon to show.
        uis.continueBtn.visible = true;
        uis.continueBtn.onClick.Set(Continue);
        uis.restartBtn.onClick.Set(Restart);

        uis.comingSoonImage.visible = false;
        uis.comingTitleImage.visible = false;
    }
    /// <summary>
    /// Does the same thing as NextGame but is bound to goldNextBtn instead of nextBtn.
    /// </summary>
    public void GoldFailNextGame()
    {
        PushGameCtr.Singleton.NextStart();
        CloseWin();
    }
    public void NextGame()
    {
        PushGameCtr.Singleton.NextStart();
        CloseWin();
    }

    public void CloseWin()
    {
        UIManager.Singleton.CloseWindow(typeof(GameEndWindow));
    }

    /// <summary>
    /// Set when the weapon progress bar reached its maximum and the unlock window was scheduled. It
    /// is reset in OnShown and read in OnHide to skip the fruit window.
    /// </summary>
    private bool isHaveShowFruit = false;
    public void Continue()
    {
        // ContinueGame is passed to ShowVideoAd as its callback.
        Singleton<Stark>.Instance.ShowVideoAd(ContinueGame);
    }

    /// <summary>
    /// After a half-second wait, this hides the share button, closes the window, and only then
    /// resumes the battle through PushGameCtr.Continue.
    /// </summary>
    public async void ContinueGame()
    {
        await System.Threading.Tasks.Task.Delay(System.TimeSpan.FromSeconds(0.5));
        StarkUI.instance.HideShareButton(); 
        CloseWin();
        PushGameCtr.Singleton.Continue();
    }

    public void Restart()
    {
        CloseWin();
        PushGameCtr.Singleton.Restart();
        Debug.Log("Restart is end");
    }

    /// <summary>
    /// Sets the battle state to Running directly, with no other setup.
    /// </summary>
    public void Start()
    {
        PushGameCtr.Singleton.state = BattleState.Running;
    }

    protected override void OnShown()
    {
        // Reset on every show so that an unlock from an earlier win does not suppress the fruit
        // window.
        isHaveShowFruit = false;
    }

    public void ShowSuccess()
    {
        StarkUI.instance.EndRecord();
        StarkUI.instance.ShowShareButton();
        Singleton<Stark>.Instance.ShowInterAd(true);
        StarkUI.instance.HideSkillBar();
        var boss = GameData.Singleton.GetValue(DataKey.isCurBoss);
        if (PushGameCtr.Singleton.IsGoldLevel())
        {
            var zone = PushGameCtr.Singleton.GetCurZoneName(PushGameCtr.Singleton.curLevelIndex);
        }
        // The level shown is one below curLevelId. For example, curLevelId 8 displays "level 7",
        // and that same value drives the weapon progress.
        var curLevel = (PushGameCtr.Singleton.curLevelId - 1);
        uis.comingSoonImage.visible = false;
        uis.comingTitleImage.visible = false;
        uis.levelCmpTxt.text = "level " + curLevel;
        uis.levelFailTxt.text = "level " + curLevel;
        uis.comboTxt.text = ("X" + GameData.Singleton.oneGameMaxCombo);
        uis.goldTxt.text = "+" + GameData.Singleton.oneGameGold;
        uis.killTxt.text = "+" + GameData.Singleton.GetValue(DataKey.oneGameKill);
		uis.diamondBtn.title = GameData.Singleton.GetValue(DataKey.oneGameTotal).ToString();


        // Removes the previous weapon model before ShowUnlockWeapon may load a new one into
        // modelGraph.
        UIManager.DestroyUIEft(uis.modelGraph);
        ShowUnlockWeapon(curLevel);

        UIManager.ShowEft("effect_victory", uis.effectGraph, false, true, 100.0f);
        Tools.ShowInterstitial(1);
    }

    public void ShowUnlockWeapon(int curLevel)
    {
        // Unless UseOldUnlockWeapon is set, the weapon is dropped when the level just finished is
        // already past its unlockLevel, and the coming-soon images are shown instead.
        t_weaponBean weapon = GameData.Singleton.GetNextUnlcokWeapon();
        if (weapon != null && !DebugTool.Singleton.UseOldUnlockWeapon)
        {
            if (PushGameCtr.Singleton.curLevelId - 1 > weapon.unlockLevel)
            {
                weapon = null;
            }
        }
        if (weapon != null)
        {
            uis.weaponProgress.visible = true;
            UIManager.ShowEft("UIWeapon/" + weapon.model, uis.modelGraph, true);

            var nextLevel = GameData.Singleton.GetUnlockWeaponLevel(weapon.t_id);
            var curLevelInWeapon = GameData.Singleton.GetPreUnlockWeaponLevel(weapon.t_id);
            // Progress counts levels since the previous unlock against the gap to the next one.
            // For example, previous 5, next 10 and curLevel 8 give max 5 and cur 3, so the bar
            // moves from 2 (40%) to 3 (60%).
            float weaponMax = (nextLevel - curLevelInWeapon);
            float weaponCur = Mathf.Clamp(curLevel - curLevelInWeapon, 0, weaponMax);

            uis.weaponProgress.max = weaponMax;

            Debug.LogError("max:" + weaponMax + " cur:" + weaponCur + " start:" + curLevelInWeapon);

            // The bar starts one step below its target so that the tween shows this win's gain.
            uis.weaponProgress.value = weaponCur - 1;
            uis.weaponProgress.text = Mathf.FloorToInt((weaponCur - 1) * 100 / weaponMax) + "%";
            // nextBtn is hidden once the bar is full, because completing the tween closes this
            // window and opens the unlock window.
            uis.nextBtn.visible = weaponCur < weaponMax;
            // The tween lasts max(3/weaponMax, 1) seconds. For example, max 5 gives 1 s and max 2
            // gives 1.5 s.
            LeanTween.value(uis.root.displayObject.gameObject, weaponCur - 1, weaponCur, Mathf.Max((1f/weaponMax) * 3.0f, 1.0f)).setOnUpdate((float value) =>
            {
                uis.weaponProgress.value = value;
                uis.weaponProgress.text = Mathf.FloorToInt(value * 100 / weaponMax) + "%";
            }).setOnComplete(() =>
            {
                if (weaponCur >= weaponMax)
                {
                    isHaveShowFruit = true;
                    // The delayed call is tied to this GameObject, so it is only scheduled while
                    // that object exists.
                    if (uis.root.displayObject.gameObject != null)
                    {
                        LeanTween.delayedCall(uis.root.displayObject.gameObject, 2.0f, () =>
                        {

                            CloseWin();
                            UIManager.Singleton.OpenWindow(WinResConfig.WeaponUnlockWindow.comName, UILayer.HUD, true);
                        });
                    }
                }
            });
        }
        else
        {
            uis.comingSoonImage.visible = true;
            uis.comingTitleImage.visible = true;
            uis.weaponProgress.visible = false;
        }
    }

    /// <summary>
    /// On a gold level the number shown is curLevelId - 1, otherwise it is curLevelId.
    /// isGoldLevelCtr then selects the "yes" or "no" layout page.
    /// </summary>
    public void ShowFail()
    {
        StarkUI.instance.ShowShareButton();
        var isGoldLevel = PushGameCtr.Singleton.IsGoldLevel();
        uis.comingSoonImage.visible = false;
        uis.comingTitleImage.visible = false; 
        var curLevel = PushGameCtr.Singleton.curLevelId - (isGoldLevel?1:0);
        uis.levelCmpTxt.text = "Level " + curLevel;
        uis.levelFailTxt.text = "Level " + curLevel;
        uis.goldTxt.text = "+" + GameData.Singleton.oneGameGold;
		uis.diamondBtn.title = GameData.Singleton.GetValue(DataKey.oneGameTotal).ToString();
        var boss = GameData.Singleton.GetValue(DataKey.isCurBoss);
        var zone = PushGameCtr.Singleton.GetCurZoneName(PushGameCtr.Singleton.curLevelIndex);
        uis.isGoldLevelCtr.SetSelectedPage(isGoldLevel? "yes" : "no");
        Tools.ShowInterstitial(2);
    }

    /// <summary>
    /// Scans the weapon container in list order and returns the first weapon whose unlockLevel is
    /// at least curLevel, or null if none qualifies. It picks the first match in order, not the
    /// smallest level.
    /// </summary>
    public t_weaponBean GetNextUnlockWeapon(int curLevel)
    {
        List<t_weaponBean> list = GameDataManager.Instance.t_weaponContainer.getList();
        t_weaponBean curWeapon = null;
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            curWeapon = list[i];
            if (curWeapon.unlockLevel >= curLevel)
            {
                return curWeapon;
            }
        }
        return null;
    }

    protected override void OnHide()
    {
        StarkUI.instance.ShowSkillBar();

        UIManager.DestroyUIEft(uis.modelGraph);
        // After a win (page 0) with no weapon unlock shown, the fruit window opens when the
        // completed level is 10 or more and a multiple of 5. For example, 10, 15 and 20 qualify
        // but 12 does not.
        if (uis.stateCtr.selectedIndex == 0)
        {
            if (!isHaveShowFruit)
            {
                var curLevel = PushGameCtr.Singleton.curLevelId - 1;
                if (curLevel >= 10 && curLevel % 5 == 0 && !DebugTool.Singleton.UseOldUnlockWeapon)
                {
                    UIManager.Singleton.OpenWindow(WinResConfig.FruitWindow.comName, UILayer.HUD, true);
                }
            }
        }
    }

    protected override void OnClose()
    {

        StarkUI.instance.ShowSkillBar();
    }

    /// <summary>
    /// Each id is tested on its own. Message 10 only refreshes the gold and total texts without
    /// changing the page.
    /// </summary>
    public override void HandleMessage(int msgId, object para)
    {
        if (msgId == (int)GameEndEvent.WIN)
        {
            // The page is selected here because ShowSuccess and ShowFail do not select it
            // themselves.
            uis.stateCtr.SetSelectedIndex(0);
            ShowSuccess();
        }
        if (msgId == (int)GameEndEvent.IDLE)
        {
            uis.stateCtr.SetSelectedIndex(1);
            ShowFail();
        }
        if (msgId == 10)
        {
            uis.goldTxt.text = "+" + GameData.Singleton.oneGameGold;
            uis.diamondBtn.title = GameData.Singleton.GetValue(DataKey.oneGameTotal).ToString();
        }
    }
}
