/*
 * Decodes one read-only slot reward: LoadData reads an int id and then one PropValue through
 * ReadPropValue, and with a null stream both stay at their defaults.
 */
namespace Data.Beans
{
    public class t_slotRewardBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private PropValue m_reward;
        public PropValue reward
        {
            get
            {
                return m_reward;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_reward = dis.ReadPropValue();
            }
        }

    }
}
