/*
 * Holds t_slotGroupBean rows from one binary section, both in file order in a list and keyed by
 * t_id in a dictionary. getList and getMap hand out these live collections rather than copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_slotGroupContainer {
        private List<Data.Beans.t_slotGroupBean> list = new List<Data.Beans.t_slotGroupBean>();
        private Dictionary<int, Data.Beans.t_slotGroupBean> map = new Dictionary<int, Data.Beans.t_slotGroupBean>();
        private bool isLoad;
        public List<Data.Beans.t_slotGroupBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_slotGroupBean> getMap() { return map; }
        public Data.Beans.t_slotGroupBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Emptied first so that reloading replaces the old rows; a rowCount of zero or less
			// leaves both collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_slotGroupBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A repeated t_id is logged, then Add throws on it, so the catch stops the
					// load with the earlier rows kept.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_slotGroupContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_slotGroupBean.bytes");
			}
        }
    }
}
