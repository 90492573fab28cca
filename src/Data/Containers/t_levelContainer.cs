/*
 * Keeps t_levelBean rows from one binary section in file order in a list and by t_id in a
 * dictionary. The getters hand out these same collections rather than copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_levelContainer {
        private List<Data.Beans.t_levelBean> list = new List<Data.Beans.t_levelBean>();
        private Dictionary<int, Data.Beans.t_levelBean> map = new Dictionary<int, Data.Beans.t_levelBean>();
        private bool isLoad;
        public List<Data.Beans.t_levelBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_levelBean> getMap() { return map; }
        public Data.Beans.t_levelBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Reset first, so a repeat load replaces the rows; a rowCount of zero or less reads
			// nothing.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_levelBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// On a repeated t_id the error is logged, then Add throws, and the catch stops
					// the load with earlier rows kept.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_levelContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_levelBean.bytes");
			}
        }
    }
}
