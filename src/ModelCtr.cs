/*
 * Shows a preview of the player model, optionally holding a weapon model, and lets a drag turn it.
 * Start stores the instance in the static Singleton, hides the preview, turns the model camera on
 * and registers the drag handler. The player model and the weapon model are cached by name and are
 * only rebuilt when the name changes or the object is gone. Loading a weapon first loads the
 * player model for the current skin, then puts the weapon on that model's hang point.
 */
using Data.Beans;
using Data.Containers;
using UnityEngine;

public class ModelCtr : MonoBehaviour
{
    public static ModelCtr Singleton;

    public void Start()
    {
        Singleton = this;
        gameObject.SetActive(false);
        modelCamera.gameObject.SetActive(true);
        SingletonTemplate<InputManager>.Singleton.RegisterSceneDragHandle(onDrag);
    }

    public GameObject playerModel;
    private string curPlayerName;
    /// <summary>
    /// 加载武器模型或者皮肤模型
    /// </summary>
    /// <param name="modelName"></param>
    /// <param name="anim"></param>
    /// <param name="weaponAnim">附加到动画名称后的武器动画名</param>
    public void LoadWeaponModel(string modelName, string anim, string weaponAnim)
    {
        // The equipped skin id comes from GameData; if no skin row matches, the player model
        // already loaded is used.
        t_skinBean bean = GameDataManager.Instance.t_skinContainer.GetBean(
            SingletonTemplate<GameData>.Singleton.GetValue(ObjectItemType.Skin, 0));
        if (bean != null)
        {
            LoadPlayer(bean.model, anim, weaponAnim);
        }
        if (playerModel == null)
        {
            Debug.LogError("can not find player model");
            return;
        }

        string path = "weapon/" + modelName;

        LoadModel(path);

        if (curModel != null)
        {
            curModel.SetLayer("Default", true);
            // Attaches to the hang point if one is found; otherwise the weapon only copies the
            // position of a child named "weapon" and stays parented to modelNode.
            Transform hangPoint = RoleHangPos.FindWeaponPos(1, playerModel.transform);
            if (hangPoint != null)
            {
                curModel.transform.ResetParent(hangPoint);
            }
            else
            {
                Transform weaponHangTransform = playerModel.transform.Find("weapon");
                if (weaponHangTransform != null)
                {
                    curModel.transform.position = weaponHangTransform.position;
                }

                curModel.transform.setLocalRotationY(180);
            }
        }
    }

    public void LoadPlayer(string modelName, string anim, string weaponAnim)
    {
        // Rebuilt only when the name changes or the model was destroyed, so repeated calls just
        // replay the animation.
        if (modelName != curPlayerName || playerModel == null)
        {
            curPlayerName = modelName;
            ResHelper.DestroyGameObject(ref playerModel, true);
            playerModel = ResHelper.CreateModel(modelName, Vector3.zero, modelNode, true);
        }
        if (playerModel != null)
        {
            playerModel.SetLayer("Default", true);
            playerModel.transform.setLocalRotationY(180);
            Animation animation = playerModel.GetComponentInChildren<Animation>();
            animation.playAutomatically = false;
            // The weapon suffix is appended to the clip name, for example "idle" with "1" gives
            // "idle1"; a missing clip is skipped.
            if (!string.IsNullOrEmpty(weaponAnim))
            {
                anim = anim + weaponAnim;
            }
            if (animation.GetClip(anim) != null)
            {
                animation.Play(anim);
            }
            playerModel.gameObject.SetActive(true);
        }
    }

    public void HidePlayerModel()
    {
        if (playerModel != null)
        {
            playerModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 加载皮肤模型
    /// </summary>
    /// <param name="modelName"></param>
    public void LoadSkinModel(string modelName, string anim = "idle", bool isAddWeaponId = false)
    {
        // Both skin loaders destroy the weapon model first, so only the player model is shown.
        HideCurModel();
        LoadPlayer(modelName, anim, null);
    }

    /// <summary>
    /// 假皮肤模型
    /// </summary>
    /// <param name="modelName"></param>
    public void LoadMotionModel(string modelName, string anim, bool isAddWeaponId = false)
    {
        HideCurModel();
        LoadPlayer(modelName, anim, null);
    }

    public void HideCurModel()
    {
        ResHelper.DestroyGameObject(ref curModel, true);
    }

    public Transform modelNode;

    private string curModelName;

    public GameObject curModel;

    public void LoadModel(string modelName)
    {
        // Reuses the cached model when the name is the same and it still exists.
        if (curModelName != modelName || curModel == null)
        {
            curModelName = modelName;
            ResHelper.DestroyGameObject(ref curModel, true);
            curModel = ResHelper.CreateModel(modelName, Vector3.zero, modelNode, true);
        }

        curModel.SetLayer("Default", true);
        // Showing a model also shows the whole preview object.
        gameObject.SetActive(true);
    }

    public void HideAll()
    {
        gameObject.SetActive(false);
    }

    public Transform modelGround;
    public Camera modelCamera;

    private void onDrag(DragGesture dg)
    {
        // Drags are ignored while the preview is hidden.
        if (!gameObject.activeSelf)
        {
            return;
        }
        Vector2 move = dg.DeltaMove.Centimeters();
        ApplyExtraTurnRotation(modelNode, move);
    }

    private void ApplyExtraTurnRotation(Transform node, Vector3 move)
    {
        // Clamps the drag to length 1 so a long swipe turns no faster than a unit one.
        if (move.magnitude > 1)
        {
            move.Normalize();
        }
        // Turns the drag into this object's local space before the angle is taken.
        move = transform.InverseTransformDirection(move);
        float turnAngle = Mathf.Atan2(move.x, move.z);
        float z = move.z;
        // Mathf.Lerp clamps z to 0 to 1, so the factor goes from 10 at z 0 or below up to 45 at z
        // 1 or above.
        float turnFactor = Mathf.Lerp(10f, 45f, z);
        // Rad2Deg turns radians into degrees. Example: a sideways drag with z 0 gives atan2(1,0)
        // = 90 degrees, and 90 × 10 × 0.01 = 9, applied as -9.
        node.Rotate(0f, -turnAngle * Mathf.Rad2Deg * turnFactor * 0.01f, 0f);
    }
}
