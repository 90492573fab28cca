/// <summary>
/// Holds the string constants for analytics events from the main menu, the shop, level results,
/// bonus levels, the spin wheel and in-level buffs. The class has no behaviour. Wherever a constant
/// is used, its value is the text that counts, not its field name.
/// </summary>
public class AnalyticsEvent
{
    /// <summary>
    /// Single-word names, kept apart from the compound keys below.
    /// </summary>
    public const string Main = "Main";
    public const string Shop = "Shop";
    public const string Level = "Level";
    public const string Success = "Success";
    public const string Fail = "Fail";

    // 主页
    public const string Main_BtnClick_Shop = "Main_BtnClick_Shop"; // 主页-点击商店按钮
    public const string Main_BtnClick_Set = "Main_BtnClick_Set"; // 主页-点击设置按钮
    public const string Main_BtnClick_Start = "Main_BtnClick_Start"; // 主页-点击开始游戏按钮

    // 商店
    public const string Shop_BtnClick_Glod = "Shop_BtnClick_Glod"; // 商店-点击金币升级按钮
    public const string Shop_BtnClick_AD = "Shop_BtnClick_AD"; // 商店-点击看广告升级按钮
    public const string Shop_BtnClick_Return = "Shop_BtnClick_Return"; //商店-点击返回按钮

    // 关卡
    public const string Level_Sucess = "Level_Sucess"; // 过关页面
    public const string Level_Fail = "Level_Fail"; // 未过关页面

    // 过关页面
    public const string Sucess_BtnClick_Next = "Sucess_BtnClick_Next"; // 过关-点击无缝衔接进入下一关
    /// <summary>
    /// The value adds "AD" ("Sucess_BtnClick_ADGet") where the field name does not. Renaming the
    /// field leaves the stored text unchanged, while editing the value changes it.
    /// </summary>
    public const string Sucess_BtnClick_Get = "Sucess_BtnClick_ADGet"; // 过关-点击看广告领取按钮

    // 未过关界面
    public const string Fail_BtnClick_Restart = "Fail_BtnClick_Restart"; //未过关-点击重试
    /// <summary>
    /// The value is "Fail_BtnClick_ADContinue", which differs from the field name.
    /// </summary>
    public const string Fail_BtnClick_Continue = "Fail_BtnClick_ADContinue"; //未过关-点击看广告继续

    public const string Bonus_Sucess = "Bonus_Sucess"; //奖励关卡胜利
    public const string Bonus_Fail = "Bonus_Fail"; //奖励关卡失败

    #region 轮盘
    public const string BT_ButtonClick_Enter = "BT_ButtonClick_Enter";//点击进入轮盘

    public const string BT_ButtonClick_Spin = "BT_ButtonClick_Spin";//点击转动轮盘

    public const string BT_ButtonClick_ADSpin = "BT_ButtonClick_ADSpin";//点击看广告再来一次

    public const string BT_ButtonClick_Help = "BT_ButtonClick_Help";//点击帮助

    public const string BT_ButtonClick_Exchange = "BT_ButtonClick_Exchange";//点击兑换

    public const string BT_ButtonClick_Close = "BT_ButtonClick_Close";//点击关闭

    public const string NewWeapon_BtnClick_Accept = "NewWeapon_BtnClick_Accept"; //点击接受武器

    /// <summary>
    /// The value carries "ADRespin" while the field ends in "Respin".
    /// </summary>
    public const string NewWeapon_BtnClick_Respin = "NewWeapon_BtnClick_ADRespin"; //点击看广告替换武器

    /// <summary>
    /// The field name says Weapon, but the value is "Main_BtnClick_ADWeapon".
    /// </summary>
    public const string Main_BtnClick_Weapon = "Main_BtnClick_ADWeapon"; //点击开始游戏看广告拿武器

    #endregion

    #region 局内Buffer

    public const string Buff_Appear = "Buff_Appear";//buff出现

    public const string Buff_ADGet = "Buff_ADGet";//点击看广告拿Buf

    public const string Buff_Exit_Timeout = "Buff_Exit_Timeout";//超时退出

    public const string Buff_Exit_Nothanks = "Buff_Exit_Nothanks";//点击不用了谢谢

    #endregion


}
