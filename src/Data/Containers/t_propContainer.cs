/*
 * Stores t_propBean rows from one section, twice over: in file order in a list and keyed by t_id
 * in a dictionary. GetBean returns the default value for an unknown id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_propContainer {
        private List<Data.Beans.t_propBean> list = new List<Data.Beans.t_propBean>();
        private Dictionary<int, Data.Beans.t_propBean> map = new Dictionary<int, Data.Beans.t_propBean>();
        private bool isLoad;
        public List<Data.Beans.t_propBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_propBean> getMap() { return map; }
        public Data.Beans.t_propBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Emptied before reading, so a second load replaces the rows rather than adding to
			// them.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_propBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, then Add throws, and the catch ends the load
					// with the rows read so far kept.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_propContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_propBean.bytes");
			}
        }
    }
}
