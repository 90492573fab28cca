/*
 * Keeps one read-only zone record with an int id, an int weight, a string name and the ints hard
 * and adornCount, decoded by LoadData from a DataInputStream in that order.
 */
namespace Data.Beans
{
    public class t_zoneBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private int m_weight;
        public int weight
        {
            get
            {
                return m_weight;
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
        private int m_hard;
        public int hard
        {
            get
            {
                return m_hard;
            }
        }
        private int m_adornCount;
        public int adornCount
        {
            get
            {
                return m_adornCount;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // With a null stream there are no reads, and all fields stay at their defaults.
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                // weight is read second, before name, so it must come right after the id in the
                // stream.
                m_weight = dis.ReadInt();
                m_name = dis.ReadUTF();
                m_hard = dis.ReadInt();
                m_adornCount = dis.ReadInt();
            }
        }

    }
}
