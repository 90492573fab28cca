/*
 * Loads t_weaponBean rows from one section into a list in file order and a dictionary keyed by
 * t_id. GetBean yields the default value when the id is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_weaponContainer {
        private List<Data.Beans.t_weaponBean> list = new List<Data.Beans.t_weaponBean>();
        private Dictionary<int, Data.Beans.t_weaponBean> map = new Dictionary<int, Data.Beans.t_weaponBean>();
        private bool isLoad;
        public List<Data.Beans.t_weaponBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_weaponBean> getMap() { return map; }
        public Data.Beans.t_weaponBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Both collections are cleared first, so loading again replaces what was there instead
			// of appending.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_weaponBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, then Add throws, and the catch ends the load
					// with the rows read so far kept.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_weaponContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_weaponBean.bytes");
			}
        }
    }
}
