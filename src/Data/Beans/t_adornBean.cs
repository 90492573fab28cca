/*
 * Keeps one read-only adorn record whose six fields are set only by LoadData. LoadData reads an
 * int id, a UTF string name, then four ints (startLevel, endLevel, x, y) from a DataInputStream,
 * in that fixed order.
 */
namespace Data.Beans
{
    public class t_adornBean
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
        private int m_startLevel;
        public int startLevel
        {
            get
            {
                return m_startLevel;
            }
        }
        private int m_endLevel;
        public int endLevel
        {
            get
            {
                return m_endLevel;
            }
        }
        private int m_x;
        public int x
        {
            get
            {
                return m_x;
            }
        }
        private int m_y;
        public int y
        {
            get
            {
                return m_y;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                // Each read advances the stream by one field, so this order must match the record
                // layout; swapping any two reads would put values into the wrong fields.
                m_t_id = dis.ReadInt();
                m_name = dis.ReadUTF();
                m_startLevel = dis.ReadInt();
                m_endLevel = dis.ReadInt();
                m_x = dis.ReadInt();
                m_y = dis.ReadInt();
            }
        }

    }
}
