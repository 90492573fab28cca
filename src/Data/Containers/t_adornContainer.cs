/*
 * Stores t_adornBean rows read from one section, in a list in file order and in a dictionary by
 * t_id. GetBean returns the default value for an id with no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_adornContainer {
        private List<Data.Beans.t_adornBean> list = new List<Data.Beans.t_adornBean>();
        private Dictionary<int, Data.Beans.t_adornBean> map = new Dictionary<int, Data.Beans.t_adornBean>();
        private bool isLoad;
        public List<Data.Beans.t_adornBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_adornBean> getMap() { return map; }
        public Data.Beans.t_adornBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Both collections are emptied first, so loading again replaces the rows instead of
			// adding to them.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_adornBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged first. Add then throws, and the catch stops
					// reading, so the rows already added stay in place.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_adornContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_adornBean.bytes");
			}
        }
    }
}
