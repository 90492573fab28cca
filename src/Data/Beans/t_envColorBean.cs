/*
 * Stores one read-only environment color record: an int id followed by six strings (skybox, fog,
 * ground, camera, lava, groundSide). LoadData decodes all of them from a DataInputStream in that
 * order. The strings are kept exactly as read, and nothing in this class parses them into colors.
 */
namespace Data.Beans
{
    public class t_envColorBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private string m_skybox;
        public string skybox
        {
            get
            {
                return m_skybox;
            }
        }
        private string m_fog;
        public string fog
        {
            get
            {
                return m_fog;
            }
        }
        private string m_ground;
        public string ground
        {
            get
            {
                return m_ground;
            }
        }
        private string m_camera;
        public string camera
        {
            get
            {
                return m_camera;
            }
        }
        private string m_lava;
        public string lava
        {
            get
            {
                return m_lava;
            }
        }
        private string m_groundSide;
        public string groundSide
        {
            get
            {
                return m_groundSide;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // With a null stream LoadData returns without reading, so t_id stays 0 and all six
            // strings stay null.
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_skybox = dis.ReadUTF();
                m_fog = dis.ReadUTF();
                m_ground = dis.ReadUTF();
                m_camera = dis.ReadUTF();
                m_lava = dis.ReadUTF();
                m_groundSide = dis.ReadUTF();
            }
        }

    }
}
