/*
 * Keeps one read-only slot group record: an int id, the lists iconList and rewardList, an int
 * maxReward and a weight list. LoadData decodes all of them from a DataInputStream in that order.
 */
using System.Collections.Generic;
namespace Data.Beans
{
    public class t_slotGroupBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        /// <summary>
        /// The three List getters return the stored lists themselves, and LoadData does not check
        /// that iconList, rewardList and weight have matching lengths.
        /// </summary>
        private List<int> m_iconList;
        public List<int> iconList
        {
            get
            {
                return m_iconList;
            }
        }
        private List<int> m_rewardList;
        public List<int> rewardList
        {
            get
            {
                return m_rewardList;
            }
        }
        private int m_maxReward;
        public int maxReward
        {
            get
            {
                return m_maxReward;
            }
        }
        private List<int> m_weight;
        public List<int> weight
        {
            get
            {
                return m_weight;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_iconList = dis.ReadListInt();
                m_rewardList = dis.ReadListInt();
                // maxReward is a single int, read between the second and third lists.
                m_maxReward = dis.ReadInt();
                m_weight = dis.ReadListInt();
            }
        }

    }
}
