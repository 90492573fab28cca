/*
 * Loads t_skinBean rows from one section into a list in file order and a dictionary by t_id.
 * GetBean gives the default value when no row has the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_skinContainer {
        private List<Data.Beans.t_skinBean> list = new List<Data.Beans.t_skinBean>();
        private Dictionary<int, Data.Beans.t_skinBean> map = new Dictionary<int, Data.Beans.t_skinBean>();
        private bool isLoad;
        public List<Data.Beans.t_skinBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_skinBean> getMap() { return map; }
        public Data.Beans.t_skinBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Clearing here makes a repeat load replace the rows; a rowCount of zero or below
			// reads nothing.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_skinBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, and then Add throws. The catch ends the load,
					// keeping the rows already added.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_skinContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_skinBean.bytes");
			}
        }
    }
}
