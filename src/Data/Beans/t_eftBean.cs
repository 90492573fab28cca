/*
 * Stores one read-only eft record (id, name, float time, int coin) that LoadData decodes from a
 * DataInputStream in that order.
 */
namespace Data.Beans
{
    public class t_eftBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_name;
        public string name
        {
            get
            {
                return m_name;
            }
        }
        private float m_time;
        public float time
        {
            get
            {
                return m_time;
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
                m_t_id = dis.ReadInt();
                m_name = dis.ReadUTF();
                // Reads are sequential, so the type read here must match what sits at this
                // position in the stream for coin to decode from the right place.
                m_time = dis.ReadFloat();
                m_coin = dis.ReadInt();
            }
        }

    }
}
