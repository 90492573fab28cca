/*
 * Stores t_slotIconBean rows read from one section, in a list in file order and in a dictionary by
 * t_id. GetBean returns the default value for an id with no row, rather than throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_slotIconContainer {
        private List<Data.Beans.t_slotIconBean> list = new List<Data.Beans.t_slotIconBean>();
        private Dictionary<int, Data.Beans.t_slotIconBean> map = new Dictionary<int, Data.Beans.t_slotIconBean>();
        private bool isLoad;
        public List<Data.Beans.t_slotIconBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_slotIconBean> getMap() { return map; }
        public Data.Beans.t_slotIconBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Reset before reading, so a second load replaces the first instead of merging with
			// it.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_slotIconBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, and then Add throws. The catch ends the load,
					// and the rows read before it remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_slotIconContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_slotIconBean.bytes");
			}
        }
    }
}
