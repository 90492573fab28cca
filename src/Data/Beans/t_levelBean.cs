/*
 * Holds one read-only level record with eighteen fields, all set only by LoadData from a
 * DataInputStream in a fixed sequence of ints, UTF strings, floats and one float list. Callers
 * read the values through getters. The initPos getter hands back the stored List itself, so
 * changes made through it alter this bean's data. A second LoadData call with a stream overwrites
 * every field with whatever the stream yields next.
 */
using System.Collections.Generic;
namespace Data.Beans
{
    public class t_levelBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private int m_unlockweaponLevel;
        public int unlockweaponLevel
        {
            get
            {
                return m_unlockweaponLevel;
            }
        }
        private int m_type;
        public int type
        {
            get
            {
                return m_type;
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
        private string m_resName;
        public string resName
        {
            get
            {
                return m_resName;
            }
        }
        private float m_rate;
        public float rate
        {
            get
            {
                return m_rate;
            }
        }
        /// <summary>
        /// Stores the list exactly as ReadListFloat returns it; LoadData places no limit on its
        /// length.
        /// </summary>
        private List<float> m_initPos;
        public List<float> initPos
        {
            get
            {
                return m_initPos;
            }
        }
        private float m_initRot;
        public float initRot
        {
            get
            {
                return m_initRot;
            }
        }
        private string m_scene;
        public string scene
        {
            get
            {
                return m_scene;
            }
        }
        /// <summary>
        /// reward is kept as a raw string, and this class does not parse it.
        /// </summary>
        private string m_reward;
        public string reward
        {
            get
            {
                return m_reward;
            }
        }
        private string m_small1;
        public string small1
        {
            get
            {
                return m_small1;
            }
        }
        private string m_small2;
        public string small2
        {
            get
            {
                return m_small2;
            }
        }
        private string m_small3;
        public string small3
        {
            get
            {
                return m_small3;
            }
        }
        private string m_tipIcon;
        public string tipIcon
        {
            get
            {
                return m_tipIcon;
            }
        }
        private int m_weapon;
        public int weapon
        {
            get
            {
                return m_weapon;
            }
        }
        private int m_unitGold;
        public int unitGold
        {
            get
            {
                return m_unitGold;
            }
        }
        private string m_groundModel;
        public string groundModel
        {
            get
            {
                return m_groundModel;
            }
        }
        private string m_bridgeAdornModel;
        public string bridgeAdornModel
        {
            get
            {
                return m_bridgeAdornModel;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // A null stream skips every read, leaving ints and floats at 0 and the strings and
            // initPos at null.
            if (dis != null)
            {
                // Reads run strictly in field declaration order: three ints, two strings, a float,
                // the float list, a float, six strings, two ints, then two more strings. A level
                // record laid out in any other sequence would decode into the wrong fields.
                m_t_id = dis.ReadInt();
                m_unlockweaponLevel = dis.ReadInt();
                m_type = dis.ReadInt();
                m_name = dis.ReadUTF();
                m_resName = dis.ReadUTF();
                m_rate = dis.ReadFloat();
                // initPos sits between the floats rate and initRot, so ReadListFloat must consume
                // exactly the list's data for initRot and every later field to be read from the
                // right place.
                m_initPos = dis.ReadListFloat();
                m_initRot = dis.ReadFloat();
                m_scene = dis.ReadUTF();
                m_reward = dis.ReadUTF();
                m_small1 = dis.ReadUTF();
                m_small2 = dis.ReadUTF();
                m_small3 = dis.ReadUTF();
                m_tipIcon = dis.ReadUTF();
                m_weapon = dis.ReadInt();
                m_unitGold = dis.ReadInt();
                m_groundModel = dis.ReadUTF();
                m_bridgeAdornModel = dis.ReadUTF();
            }
        }

    }
}
