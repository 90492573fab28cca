/*
 * Loads t_monsterBean rows from one section into a list in file order and a dictionary keyed by
 * t_id. GetBean gives the default value when the id is absent, rather than throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Containers
{
    public class t_monsterContainer {
        private List<Data.Beans.t_monsterBean> list = new List<Data.Beans.t_monsterBean>();
        private Dictionary<int, Data.Beans.t_monsterBean> map = new Dictionary<int, Data.Beans.t_monsterBean>();
        private bool isLoad;
        public List<Data.Beans.t_monsterBean> getList() { return list; }
        public Dictionary<int, Data.Beans.t_monsterBean> getMap() { return map; }
        public Data.Beans.t_monsterBean GetBean(int id) {
            this.map.TryGetValue(id, out var v);
            return v;
        }
        
        public void loadDataFromBin(DataInputStream dis, int rowCount) {
			this.isLoad = true;
			// Both collections are emptied before reading, so loading again replaces what was
			// there.
			this.list.Clear();
			this.map.Clear();
			try {
				while(rowCount-- > 0) {
					var bean = new Data.Beans.t_monsterBean();
					bean.LoadData(dis);
					this.list.Add(bean);
					// A duplicate t_id is logged, and then Add throws. The catch ends the load, so
					// only the rows read before it remain.
					if(this.map.ContainsKey(bean.t_id)) {
						Debug.LogError("t_monsterContainer same key:" + bean.t_id);
					}
					this.map.Add(bean.t_id, bean);
				}
			} catch(Exception e) {
				Debug.LogError("import data error: " + e + "t_monsterBean.bytes");
			}
        }
    }
}
