/*
 * Holds t_motionBean rows from one binary section, in a list in file order and in a dictionary by
 * t_id. getList and getMap return these live collections, which the next load refills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_motionContainer {
        private List<Data.Beans.t_motionBean> list = new List<Data.Beans.t_motionBean>();
        private Dictionary<int, Data.Beans.t_motionBean> map = new Dictionary<int, Data.Beans.t_motionBean>();
        private bool isLoad;
        public List<Data.Beans.t_motionBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_motionBean> getMap() { return map; }
        public Data.Beans.t_motionBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Cleared first so that reloading replaces the rows; a rowCount of zero or less leaves
			// both collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_motionBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A repeated t_id is logged before Add throws on it. The catch then stops the
					// load, and the earlier rows stay.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_motionContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_motionBean.bytes");
			}
        }
    }
}
