/*
 * Data holder for one zone; LoadWithConfig copies a t_zoneBean, takes id from its t_id, and
 * ignores null.
 */
using UnityEngine;

public class ZoneBean
{
    public int id;
    public int weight;
    public string name;
    public int hard;

    public void LoadWithConfig(Data.Beans.t_zoneBean bean)
    {
        if (bean == null)
        {
            return;
        }
        this.id = bean.t_id;
        this.name = bean.name;
        this.weight = bean.weight;
        this.hard = bean.hard;
    }
}
