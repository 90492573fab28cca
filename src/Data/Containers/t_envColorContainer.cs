/*
 * Holds t_envColorBean rows from one binary section, kept in file order in a list and keyed by
 * t_id in a dictionary. getList and getMap expose these live collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_envColorContainer {
        private List<Data.Beans.t_envColorBean> list = new List<Data.Beans.t_envColorBean>();
        private Dictionary<int, Data.Beans.t_envColorBean> map = new Dictionary<int, Data.Beans.t_envColorBean>();
        private bool isLoad;
        public List<Data.Beans.t_envColorBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_envColorBean> getMap() { return map; }
        public Data.Beans.t_envColorBean GetBean(int id) {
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
					var bean = new Data.Beans.t_envColorBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A repeated t_id is logged before Add throws on it. The catch then stops the
					// load with the earlier rows kept.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_envColorContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_envColorBean.bytes");
			}
        }
    }
}
