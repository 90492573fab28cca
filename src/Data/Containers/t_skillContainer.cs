/*
 * Keeps t_skillBean rows from one binary section in a list in file order and in a dictionary by
 * t_id. The getters expose these same collections, not copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_skillContainer {
        private List<Data.Beans.t_skillBean> list = new List<Data.Beans.t_skillBean>();
        private Dictionary<int, Data.Beans.t_skillBean> map = new Dictionary<int, Data.Beans.t_skillBean>();
        private bool isLoad;
        public List<Data.Beans.t_skillBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_skillBean> getMap() { return map; }
        public Data.Beans.t_skillBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Reset first, so each load replaces the rows; a rowCount of zero or less leaves both
			// collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_skillBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// On a repeated t_id the error is logged and Add throws. The catch stops
					// reading, and the earlier rows remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_skillContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_skillBean.bytes");
			}
        }
    }
}
