/*
 * Holds one read-only weapon record of twelve fields, set only by LoadData from a DataInputStream.
 * The strings are icon, model, anim and hangPos. The ints are name, three skill fields,
 * unlockLevel, xifu and weight.
 */
namespace Data.Beans
{
    public class t_weaponBean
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
        /// name is an int, not text, and it is stored as read.
        /// </summary>
        private int m_name;
        public int name
        {
            get
            {
                return m_name;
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
        private string m_model;
        public string model
        {
            get
            {
                return m_model;
            }
        }
        /// <summary>
        /// skill1, skill2 and skill3 are separate fields rather than a list, so there are always
        /// exactly three slots, each holding whatever int the stream gives, including 0.
        /// </summary>
        private int m_skill1;
        public int skill1
        {
            get
            {
                return m_skill1;
            }
        }
        private int m_skill2;
        public int skill2
        {
            get
            {
                return m_skill2;
            }
        }
        private int m_skill3;
        public int skill3
        {
            get
            {
                return m_skill3;
            }
        }
        private int m_unlockLevel;
        public int unlockLevel
        {
            get
            {
                return m_unlockLevel;
            }
        }
        private string m_anim;
        public string anim
        {
            get
            {
                return m_anim;
            }
        }
        private string m_hangPos;
        public string hangPos
        {
            get
            {
                return m_hangPos;
            }
        }
        private int m_xifu;
        public int xifu
        {
            get
            {
                return m_xifu;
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
        public void LoadData(DataInputStream dis)
        {
            // A null stream leaves every int at 0 and every string null.
            if (dis != null)
            {
                // Read order is int, int, two strings, four ints, two strings, two ints; changing
                // it would read later values into the wrong fields.
                m_t_id = dis.ReadInt();
                m_name = dis.ReadInt();
                m_icon = dis.ReadUTF();
                m_model = dis.ReadUTF();
                m_skill1 = dis.ReadInt();
                m_skill2 = dis.ReadInt();
                m_skill3 = dis.ReadInt();
                m_unlockLevel = dis.ReadInt();
                m_anim = dis.ReadUTF();
                m_hangPos = dis.ReadUTF();
                m_xifu = dis.ReadInt();
                m_weight = dis.ReadInt();
            }
        }

    }
}
