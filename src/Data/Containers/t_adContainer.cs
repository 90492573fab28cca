/*
 * Holds t_adBean rows from one binary section, both in file order in a list and keyed by t_id in a
 * dictionary. getList and getMap hand out these live collections rather than copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_adContainer {
        private List<Data.Beans.t_adBean> list = new List<Data.Beans.t_adBean>();
        private Dictionary<int, Data.Beans.t_adBean> map = new Dictionary<int, Data.Beans.t_adBean>();
        private bool isLoad;
        public List<Data.Beans.t_adBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_adBean> getMap() { return map; }
        public Data.Beans.t_adBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Clearing first makes a repeat load replace rows; a rowCount of zero or less leaves
			// both collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_adBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A repeated t_id is logged, then Add throws, so the catch ends the load and
					// keeps the rows read so far.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_adContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_adBean.bytes");
			}
        }
    }
}
