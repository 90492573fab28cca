/*
 * Holds t_zoneBean rows from one binary section, in file order in a list and keyed by t_id in a
 * dictionary. getList and getMap expose these live collections rather than copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_zoneContainer {
        private List<Data.Beans.t_zoneBean> list = new List<Data.Beans.t_zoneBean>();
        private Dictionary<int, Data.Beans.t_zoneBean> map = new Dictionary<int, Data.Beans.t_zoneBean>();
        private bool isLoad;
        public List<Data.Beans.t_zoneBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_zoneBean> getMap() { return map; }
        public Data.Beans.t_zoneBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Cleared first so that a repeat load replaces the rows; a rowCount of zero or less
			// leaves both collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_zoneBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A repeated t_id is logged before Add throws on it. The catch then stops the
					// load, and the earlier rows remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_zoneContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_zoneBean.bytes");
			}
        }
    }
}
