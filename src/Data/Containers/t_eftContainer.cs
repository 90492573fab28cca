/*
 * Loads t_eftBean rows from one section into a list in file order and a dictionary by t_id.
 * GetBean yields the default value when the id is missing, rather than throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_eftContainer {
        private List<Data.Beans.t_eftBean> list = new List<Data.Beans.t_eftBean>();
        private Dictionary<int, Data.Beans.t_eftBean> map = new Dictionary<int, Data.Beans.t_eftBean>();
        private bool isLoad;
        public List<Data.Beans.t_eftBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_eftBean> getMap() { return map; }
        public Data.Beans.t_eftBean GetBean(int id) {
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
					var bean = new Data.Beans.t_eftBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, then Add throws, and the catch ends the load,
					// keeping the rows read so far.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_eftContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_eftBean.bytes");
			}
        }
    }
}
