/*
 * Holds one read-only ad record decoded from a DataInputStream: LoadData reads an int, two strings
 * and an int in that order, and the getters expose the results.
 */
namespace Data.Beans
{
    public class t_adBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_androidId;
        public string androidId
        {
            get
            {
                return m_androidId;
            }
        }
        private string m_iosId;
        public string iosId
        {
            get
            {
                return m_iosId;
            }
        }
        private int m_adType;
        public int adType
        {
            get
            {
                return m_adType;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // A null stream leaves every field at its default (0 or null) instead of throwing.
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_androidId = dis.ReadUTF();
                m_iosId = dis.ReadUTF();
                m_adType = dis.ReadInt();
            }
        }

    }
}
