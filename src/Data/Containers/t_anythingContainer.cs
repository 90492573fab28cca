/*
 * Keeps t_anythingBean rows from one binary section twice: in file order in a list and by t_id in
 * a dictionary. The getters return these same collections, which a later load clears and refills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_anythingContainer {
        private List<Data.Beans.t_anythingBean> list = new List<Data.Beans.t_anythingBean>();
        private Dictionary<int, Data.Beans.t_anythingBean> map = new Dictionary<int, Data.Beans.t_anythingBean>();
        private bool isLoad;
        public List<Data.Beans.t_anythingBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_anythingBean> getMap() { return map; }
        public Data.Beans.t_anythingBean GetBean(int id) {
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
					var bean = new Data.Beans.t_anythingBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// On a repeated t_id the error is logged and Add throws. The catch then ends
					// the load, and earlier rows remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_anythingContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_anythingBean.bytes");
			}
        }
    }
}
