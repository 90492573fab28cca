/*
 * Decodes one read-only monster record from a DataInputStream in declaration order and exposes it
 * through getters. The record holds an id, a name, an int skill, the floats hp, speed and mass,
 * the string behaviourTreeName and three ai floats.
 */
namespace Data.Beans
{
    public class t_monsterBean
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
        private int m_skill;
        public int skill
        {
            get
            {
                return m_skill;
            }
        }
        private float m_hp;
        public float hp
        {
            get
            {
                return m_hp;
            }
        }
        private float m_speed;
        public float speed
        {
            get
            {
                return m_speed;
            }
        }
        private float m_mass;
        public float mass
        {
            get
            {
                return m_mass;
            }
        }
        /// <summary>
        /// Only the name is stored here; this class neither loads nor builds a tree.
        /// </summary>
        private string m_behaviourTreeName;
        public string behaviourTreeName
        {
            get
            {
                return m_behaviourTreeName;
            }
        }
        /// <summary>
        /// The three ai floats are stored exactly as read, with no range check and no ordering
        /// check between them.
        /// </summary>
        private float m_aiSeekRadius;
        public float aiSeekRadius
        {
            get
            {
                return m_aiSeekRadius;
            }
        }
        private float m_aiLostRadius;
        public float aiLostRadius
        {
            get
            {
                return m_aiLostRadius;
            }
        }
        private float m_aiSeekTargetUpdateTime;
        public float aiSeekTargetUpdateTime
        {
            get
            {
                return m_aiSeekTargetUpdateTime;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // Without a stream nothing is read, and every float stays 0.
            if (dis != null)
            {
                // The read pattern is int, string, int, three floats, string, three floats; a
                // record written in any other order would decode into the wrong fields.
                m_t_id = dis.ReadInt();
                m_name = dis.ReadUTF();
                m_skill = dis.ReadInt();
                m_hp = dis.ReadFloat();
                m_speed = dis.ReadFloat();
                m_mass = dis.ReadFloat();
                m_behaviourTreeName = dis.ReadUTF();
                m_aiSeekRadius = dis.ReadFloat();
                m_aiLostRadius = dis.ReadFloat();
                m_aiSeekTargetUpdateTime = dis.ReadFloat();
            }
        }

    }
}
