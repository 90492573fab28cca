/*
 * Keeps one read-only text entry with an int id and two strings, en then ch, which LoadData reads
 * from a DataInputStream in that order; a null stream leaves all three at defaults.
 */
namespace Data.Beans
{
    public class t_languageBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_en;
        public string en
        {
            get
            {
                return m_en;
            }
        }
        private string m_ch;
        public string ch
        {
            get
            {
                return m_ch;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_en = dis.ReadUTF();
                m_ch = dis.ReadUTF();
            }
        }

    }
}
