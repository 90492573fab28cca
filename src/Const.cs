/*
 * Shared static values: string keys, a number format string and UI colours. The fields are static
 * but not readonly, so any code can reassign them at runtime.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
public class Const
{
    public static string key_login_password = "key_login_password";
    public static string key_login_Pid = "login_Pid";
    public static string key_login_Pwd = "login_Pwd";
    public static string key_deskBg_index = "key_deskBg_index";
    public static string key_cardBg_index = "key_cardBg_index";
    public static string key_music_value = "key_music_value";
    public static string key_sound_value = "key_sound_value";
    public static string key_InviteCode = "key_InviteCode";
    public static string key_OpenV = "key_OpenV";
    public static string key_gmServerChange = "GMServer";
    public static string key_login_weChat = "login_weChat";
    /// <summary>
    /// Format string that keeps at most two decimals and drops trailing zeros, e.g. 1.50 gives
    /// "1.5" and 2.0 gives "2".
    /// </summary>
    public static string decimal2 = "0.##";
    /// <summary>
    /// Each colour is built from 0–255 byte channels and converted implicitly to a float Color in
    /// the 0–1 range.
    /// </summary>
    public static Color ColorBlue = new Color32(0, 118, 41, 255);
    public static Color ColorGold = new Color32(217, 159, 26, 255);
    public static Color ColorTxtGrayWhite = new Color32(154, 149, 152, 255);
    public static Color ColorTitleGold = new Color32(211, 197, 160, 255);
    public static Color ColorGrayWhite = new Color32(232, 238, 236, 255);
    public static Color GoldRed = new Color32(240, 77, 67, 255);
}
