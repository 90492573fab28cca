/*
 * Keeps t_slotRewardBean rows from one binary section twice: in file order in a list and by t_id
 * in a dictionary. The getters return these same collections, which a later load clears and
 * refills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_slotRewardContainer {
        private List<Data.Beans.t_slotRewardBean> list = new List<Data.Beans.t_slotRewardBean>();
        private Dictionary<int, Data.Beans.t_slotRewardBean> map = new Dictionary<int, Data.Beans.t_slotRewardBean>();
        private bool isLoad;
        public List<Data.Beans.t_slotRewardBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_slotRewardBean> getMap() { return map; }
        public Data.Beans.t_slotRewardBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// A rowCount of zero or below reads nothing and leaves both collections empty after
			// this reset.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_slotRewardBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// On a repeated t_id the error is logged and Add throws. The catch then stops
					// reading, and the earlier rows stay in place.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_slotRewardContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_slotRewardBean.bytes");
			}
        }
    }
}
