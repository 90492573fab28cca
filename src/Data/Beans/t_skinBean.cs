/*
 * Stores one read-only skin record (id, model, icon, coin), filled by LoadData from a
 * DataInputStream as int, string, string, int. It has the same layout as t_motionBean, with a
 * model string where that bean has animName.
 */
namespace Data.Beans
{
    public class t_skinBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_model;
        public string model
        {
            get
            {
                return m_model;
            }
        }
        private string m_icon;
        public string icon
        {
            get
            {
                return m_icon;
            }
        }
        private int m_coin;
        public int coin
        {
            get
            {
                return m_coin;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // A null stream skips all four reads and leaves the defaults.
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_model = dis.ReadUTF();
                m_icon = dis.ReadUTF();
                m_coin = dis.ReadInt();
            }
        }

    }
}
