/*
 * Holds one read-only slot icon record: an int id, three strings (package, icon, blurIcon) and an
 * int eftId. LoadData decodes them from a DataInputStream in that order.
 */
namespace Data.Beans
{
    public class t_slotIconBean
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
        /// Here package is a string read with ReadUTF, while t_propBean has a field of the same
        /// name that is a PropValue read with ReadPropValue.
        /// </summary>
        private string m_package;
        public string package
        {
            get
            {
                return m_package;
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
        private string m_blurIcon;
        public string blurIcon
        {
            get
            {
                return m_blurIcon;
            }
        }
        /// <summary>
        /// eftId is kept as an int, and no t_eftBean is looked up here.
        /// </summary>
        private int m_eftId;
        public int eftId
        {
            get
            {
                return m_eftId;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_package = dis.ReadUTF();
                m_icon = dis.ReadUTF();
                m_blurIcon = dis.ReadUTF();
                m_eftId = dis.ReadInt();
            }
        }

    }
}
