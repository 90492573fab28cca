/*
 * Data holder for one level row. LoadWithConfig copies fields from a t_levelBean and leaves the
 * object unchanged when given null. groundModel goes into undergroundModel, and unlockweaponLevel
 * and m_small2 are not assigned there.
 */
using Data.Beans;
using UnityEngine;
public class LevelBean
{
    public int t_id;
    public int unlockweaponLevel;
    public int type;
    public string name;
    public string reward;
    public string small1;
    private string m_small2;
    public string small2;
    public string small3;
    public string tipIcon;
    public string undergroundModel;
    public void LoadWithConfig(t_levelBean bean)
    {
        if (bean == null)
        {
            return;
        }
        this.type = bean.type;
        this.t_id = bean.t_id;
        this.name = bean.name;
        this.reward = bean.reward;
        this.small1 = bean.small1;
        this.small2 = bean.small2;
        this.small3 = bean.small3;
        this.tipIcon = bean.tipIcon;
        this.undergroundModel = bean.groundModel;

    }
}
