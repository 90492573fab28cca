/*
 * Stores t_languageBean rows read from one section, both in a list in file order and in a
 * dictionary by t_id. GetBean returns the default value for an id that has no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_languageContainer {
        private List<Data.Beans.t_languageBean> list = new List<Data.Beans.t_languageBean>();
        private Dictionary<int, Data.Beans.t_languageBean> map = new Dictionary<int, Data.Beans.t_languageBean>();
        private bool isLoad;
        public List<Data.Beans.t_languageBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_languageBean> getMap() { return map; }
        public Data.Beans.t_languageBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Clearing here means each load replaces the rows instead of appending, and zero rows
			// leaves the collections empty.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_languageBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, and then Add throws. The catch ends reading, and
					// the rows already added remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_languageContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_languageBean.bytes");
			}
        }
    }
}
