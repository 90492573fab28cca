/*
 * Looks up a language entry by id and returns its text for the static current language code, or an
 * empty string when no entry exists.
 */
using Data.Containers;
using Data.Beans;
using UnityEngine;

public static class GameDataManagerExtension
{
    static string curLaung = "cn";
    public static string getLanguage(this GameDataManager gdm, int id)
    {
        var bean = gdm.t_languageContainer.GetBean(id);
        if (bean == null) return "";

        if (curLaung == "cn")
            return bean.ch;
        if (curLaung == "en")
            return bean.en;
        // Any other language code yields an empty string.
        return "";
    }




}
