/*
 * Stores one read-only motion record (id, animName, icon, coin), decoded by LoadData from a
 * DataInputStream as int, string, string, int.
 */
namespace Data.Beans
{
    public class t_motionBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_animName;
        public string animName
        {
            get
            {
                return m_animName;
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
            if (dis != null)
            {
                // Each read advances the stream, so these four calls must stay in this order; a
                // null stream skips them and leaves the defaults.
                m_t_id = dis.ReadInt();
                m_animName = dis.ReadUTF();
                m_icon = dis.ReadUTF();
                m_coin = dis.ReadInt();
            }
        }

    }
}
