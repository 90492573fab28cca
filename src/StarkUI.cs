/*
 * Scene-level UI controller that exposes itself through a static instance set in Awake and toggles
 * the spin window and the spin, restart, skill and share buttons. Awake finds the share button
 * under the object named "Canvas" and collects the progress bar images in child order, and Start
 * then colors them from the current level. The skill bar shows energy on a 0 to 100 scale, Skill
 * spends it, and FillEnergy refills it through a rewarded video from Stark. Several changes run in
 * coroutines, so their state updates lag behind the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarkUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened StarkUI is the one returned.
    /// </summary>
    public static StarkUI _instance;

    private Button shareButton;

    public GameObject spinWindow;
    public GameObject spinButton;
    public GameObject progressBarsParent;
    List<Image> barImages = new List<Image>();

    public GameObject skillBar;
    public GameObject skillIcon;
    public GameObject restartButton;
    public GameObject skillButton;
    public Sprite spinButtonImage1;
    public Sprite spinButtonImage2;

    public FortuneWheelManager fortuneWheelManager;

    public Image skillImage;

    /// <summary>
    /// 单例
    /// </summary>
    public static StarkUI instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;

        // Throws if there is no object named "Canvas" or no child "shareButton" under it.
        var canvas = GameObject.Find("Canvas").transform;
        shareButton = canvas.Find("shareButton").GetComponent<Button>();
        shareButton.onClick.AddListener(() => { Share(); });

        // Bar order follows child order, which RefreshProgressUI relies on.
        for (int i = 0; i < progressBarsParent.transform.childCount; i++)
        {
            barImages.Add(progressBarsParent.transform.GetChild(i).GetComponent<Image>());
        }
    }

    private void Start()
    {
        shareButton.gameObject.SetActive(false);
        StartCoroutine(ChangeSpinButtonImage());
        RefreshProgressUI();
    }

    public void UpdateSkillBar(float energy)
    {
        // Energy 50 gives 0.5, and 150 clamps to 1.
        float fillAmount = Mathf.Clamp(energy / 100, 0, 1);
        skillImage.fillAmount = fillAmount;
        // Only a completely full bar shows the icon and the skill button; below full only the icon
        // hides, so the button stays until Skill hides it.
        if (fillAmount == 1)
        {
            skillIcon.SetActive(true);
            skillButton.SetActive(true);
        }
        else
        {
            skillIcon.SetActive(false);
        }
    }

    public void AddFreeSpin()
    {
        fortuneWheelManager.AddFreeSpin();
    }

    public void RefreshProgressUI()
    {
        for (int i = 0; i < barImages.Count; i++)
        {
        	// Levels cycle in groups of five: level 7 gives (7 - 1) % 5 = 1 and lights the first
        	// bar green, while levels 1, 6 and 11 light none.
        	int value = (GameData.Singleton.GetValue(DataKey.curLevel,1)-1)%5;
            if (i < value)
            {
                barImages[i].color = new Color(0.264f, 0.887f, 0.395f, 1f);
            }
            else
            {
                barImages[i].color = new Color(0.6f, 0.6f, 0.6f, 1f);
            }
        }    
    }

    /// <summary>
    /// Alternates the two sprites every 0.3 s and pauses while the spin button is inactive; the
    /// loop ends only when the coroutine is stopped.
    /// </summary>
    IEnumerator ChangeSpinButtonImage()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            yield return new WaitUntil(() => { return spinButton.activeSelf; });
            spinButton.GetComponent<Image>().sprite = spinButtonImage1;
            yield return new WaitForSeconds(0.3f);
            yield return new WaitUntil(() => { return spinButton.activeSelf; });
            spinButton.GetComponent<Image>().sprite = spinButtonImage2;
        }
    }

    public void OpenSpinWindow()
    {
        GameData.Singleton.isSpinWindowOpen = true;
        spinWindow.SetActive(true);    
    }

    public void HideSpinWindow()
    {
        spinWindow.SetActive(false);
        // The window hides at once, but isSpinWindowOpen stays true for 0.15 s more.
        StartCoroutine(WaitForSpinWindow());
    }

    IEnumerator WaitForSpinWindow()
    {
        yield return new WaitForSeconds(0.15f);
        GameData.Singleton.isSpinWindowOpen = false;

    }

    public void ShowSpinButton()
    {
        spinButton.SetActive(true);
    }

    public void CloseSpinButton()
    {
        // The button is hidden only after 0.1 s.
        StartCoroutine(WaitForSpinButton());
    }

    IEnumerator WaitForSpinButton()
    {
        yield return new WaitForSeconds(0.1f);
        spinButton.SetActive(false);
    }

    public void ShowRestartButton()
    {
        restartButton.SetActive(true);
    }

    public void ShowSkillBar()
    {
        skillBar.SetActive(true);
    }

    public void HideSkillBar()
    {
        skillBar.SetActive(false);
    }

    public void Restart()
    {
        // Closes the end window before the game restarts, then hides the restart button.
        UIManager.Singleton.CloseWindow(typeof(GameEndWindow));
        PushGameCtr.Singleton.Restart();
        restartButton.SetActive(false);
    }

    public void Skill()
    {
        skillButton.SetActive(false);
        // Fires skill1, zeroes energy, moves the camera for the same skill, then flags isSkilling
        // for 0.2 s.
        Player.Singleton.weapon.UseSkill(Player.Singleton.weapon.weaponConfig.skill1);
        GameData.Singleton.SetEnergy(0f, true);
        CameraCtr.Singleton.MoveUp(Player.Singleton.weapon.weaponConfig.skill1);
        Player.Singleton.isSkilling = true;
        StartCoroutine(WaitForSkill());
    }

    IEnumerator WaitForSkill()
    {
        yield return new WaitForSeconds(0.2f);
        Player.Singleton.isSkilling = false;
    }

    public void FillEnergy()
    {
        // Energy is set to full only from the video's completion callback.
        Stark.Instance.ShowVideoAd(delegate ()
        {
            GameData.Singleton.SetEnergy(100f, true);
        });
    }

    /// <summary>
    /// 显示分享按钮
    /// </summary>
    public void ShowShareButton()
    {
    }


    /// <summary>
    /// 隐藏分享按钮
    /// </summary>
    public void HideShareButton()
    {
        shareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始录屏
    /// </summary>
    public void StartRecord()
    {
    }

    /// <summary>
    /// 结束录屏
    /// </summary>
    public void EndRecord()
    {
    }

    /// <summary>
    /// 执行分享
    /// </summary>
    public void DoShare()
    {
       
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void Share()
    {
        // Only logs a warning; no share takes place.
        Debug.LogWarning($"开始确认登录");
    }
}
