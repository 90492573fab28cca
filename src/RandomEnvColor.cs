/*
 * Picks the environment palette for a big level and applies it. Levels up to 10, 11–20 and 21–30
 * use fixed palette rows 1, 2 and 3, and higher levels get a random row. SetEvnColor then loads
 * the skybox material and colors from that row and announces ENVCOLOR_CHANGE.
 */
using Data;
using Data.Beans;
using Data.Containers;
using UnityEngine;
using Random = UnityEngine.Random;

public class RandomEnvColor
{
    //调色板环境参数
    public static t_envColorBean curEnvColorCfg;
    //根据相应的关键调用调色板


    public static void GenEvnColorBean(int level)
    {
        // -1 means no fixed row; for example, level 25 gives 3 and level 31 gives a random row.
        int colorKey = -1;

        if (level <= 10)
        {
            colorKey = 1;
        }
        else if (level <= 20)
        {
            colorKey = 2;
        }else if (level <= 30)
        {
            colorKey = 3;
        }

        if (colorKey > 0)
        {
            curEnvColorCfg = GameDataManager.Instance.t_envColorContainer.GetBean(colorKey);
        }
        else
        {
            curEnvColorCfg = GenRandomEnvColor();
        }
        SetEvnColor();
    }
    

    
    /// <summary>
    /// 生成一份调色板环境参数
    /// </summary>
    /// <returns></returns>
    public static t_envColorBean GenRandomEnvColor()
    {
        var envColors = GameDataManager.Instance.t_envColorContainer.getList();
        // The integer Random.Range excludes its maximum, so any row from 0 to Count-1 can be
        // chosen.
        var index = Random.Range(0, envColors.Count);
        return envColors[index];
    }



    public static void SetEvnColor()
    {
        RenderSettings.skybox= Resources.Load<Material>("Mat/" + curEnvColorCfg.skybox);
        Color skyLight;
        // The stored color lacks the leading '#'. If parsing fails, the current color is left
        // unchanged.
        if(ColorUtility.TryParseHtmlString("#" + curEnvColorCfg.fog, out skyLight))
        RenderSettings.fogColor = skyLight;
        
        Color mainColor;
        if (ColorUtility.TryParseHtmlString("#" + curEnvColorCfg.fog, out mainColor))
            Camera.main.backgroundColor = mainColor;
        

        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int) MainGameEvent.ENVCOLOR_CHANGE,null);
    }
    
    
}
