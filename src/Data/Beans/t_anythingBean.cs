/*
 * Pairs an id with a float value and a text string in one read-only record, filled by LoadData
 * from a DataInputStream; a null stream leaves the fields at 0, 0f and null.
 */
namespace Data.Beans
{
    public class t_anythingBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private float m_value;
        public float value
        {
            get
            {
                return m_value;
            }
        }
        private string m_text;
        public string text
        {
            get
            {
                return m_text;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_value = dis.ReadFloat();
                m_text = dis.ReadUTF();
            }
        }

    }
}
