/*
 * Holds one read-only skill record of twenty-seven fields, set only by LoadData, which reads them
 * from a DataInputStream in declaration order. The record carries both t_id and a separate
 * skillId, then attack values, effect and model names, a run of move floats and audio settings.
 * Most fields are floats. attackParams is the only list, and its getter returns the stored List
 * itself. Until LoadData runs with a stream, the numbers are 0 and the strings and the list are
 * null.
 */
using System.Collections.Generic;
namespace Data.Beans
{
    public class t_skillBean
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
        /// skillId is read right after t_id and kept apart from it; this class never compares or
        /// links the two.
        /// </summary>
        private int m_skillId;
        public int skillId
        {
            get
            {
                return m_skillId;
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
        private int m_attackType;
        public int attackType
        {
            get
            {
                return m_attackType;
            }
        }
        private string m_fireEffect;
        public string fireEffect
        {
            get
            {
                return m_fireEffect;
            }
        }
        private string m_attackAniName;
        public string attackAniName
        {
            get
            {
                return m_attackAniName;
            }
        }
        /// <summary>
        /// singTime, distance and the other floats are stored unchanged, and no units or ranges are
        /// enforced here.
        /// </summary>
        private float m_singTime;
        public float singTime
        {
            get
            {
                return m_singTime;
            }
        }
        private float m_distance;
        public float distance
        {
            get
            {
                return m_distance;
            }
        }
        /// <summary>
        /// attackParams has as many entries as the stream supplies, and LoadData fixes no count, so
        /// code that indexes into it depends on the data.
        /// </summary>
        private List<float> m_attackParams;
        public List<float> attackParams
        {
            get
            {
                return m_attackParams;
            }
        }
        private float m_powerArea;
        public float powerArea
        {
            get
            {
                return m_powerArea;
            }
        }
        private float m_power;
        public float power
        {
            get
            {
                return m_power;
            }
        }
        private string m_bulletModel;
        public string bulletModel
        {
            get
            {
                return m_bulletModel;
            }
        }
        private string m_effect;
        public string effect
        {
            get
            {
                return m_effect;
            }
        }
        /// <summary>
        /// cd is a plain float; this class keeps no timer or countdown state of its own.
        /// </summary>
        private float m_cd;
        public float cd
        {
            get
            {
                return m_cd;
            }
        }
        private float m_maxAngle;
        public float maxAngle
        {
            get
            {
                return m_maxAngle;
            }
        }
        private float m_angleSpeed;
        public float angleSpeed
        {
            get
            {
                return m_angleSpeed;
            }
        }
        private float m_effectDelayTime;
        public float effectDelayTime
        {
            get
            {
                return m_effectDelayTime;
            }
        }
        /// <summary>
        /// parentType and effectPos are stored as read, and nothing here resolves them to objects
        /// in the scene.
        /// </summary>
        private int m_parentType;
        public int parentType
        {
            get
            {
                return m_parentType;
            }
        }
        private string m_effectPos;
        public string effectPos
        {
            get
            {
                return m_effectPos;
            }
        }
        /// <summary>
        /// The five move floats, moveUpheight through noMoveTime, are read back to back, so
        /// dropping or reordering one would shift the rest into the wrong fields.
        /// </summary>
        private float m_moveUpheight;
        public float moveUpheight
        {
            get
            {
                return m_moveUpheight;
            }
        }
        private float m_moveUpTime;
        public float moveUpTime
        {
            get
            {
                return m_moveUpTime;
            }
        }
        private float m_moveDownTime;
        public float moveDownTime
        {
            get
            {
                return m_moveDownTime;
            }
        }
        private float m_movepauseTime;
        public float movepauseTime
        {
            get
            {
                return m_movepauseTime;
            }
        }
        private float m_noMoveTime;
        public float noMoveTime
        {
            get
            {
                return m_noMoveTime;
            }
        }
        /// <summary>
        /// audioName, audioTime and audioDelay are the last three reads, so they close each skill
        /// record.
        /// </summary>
        private string m_audioName;
        public string audioName
        {
            get
            {
                return m_audioName;
            }
        }
        private float m_audioTime;
        public float audioTime
        {
            get
            {
                return m_audioTime;
            }
        }
        private float m_audioDelay;
        public float audioDelay
        {
            get
            {
                return m_audioDelay;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            if (dis != null)
            {
                // Read order: two ints, a string, an int, two strings, two floats, the float list,
                // two floats, two strings, four floats, an int, a string, five floats, a string,
                // two floats. A record in any other sequence would land values in the wrong
                // fields.
                m_t_id = dis.ReadInt();
                m_skillId = dis.ReadInt();
                m_name = dis.ReadUTF();
                m_attackType = dis.ReadInt();
                m_fireEffect = dis.ReadUTF();
                m_attackAniName = dis.ReadUTF();
                m_singTime = dis.ReadFloat();
                m_distance = dis.ReadFloat();
                m_attackParams = dis.ReadListFloat();
                m_powerArea = dis.ReadFloat();
                m_power = dis.ReadFloat();
                m_bulletModel = dis.ReadUTF();
                m_effect = dis.ReadUTF();
                m_cd = dis.ReadFloat();
                m_maxAngle = dis.ReadFloat();
                m_angleSpeed = dis.ReadFloat();
                m_effectDelayTime = dis.ReadFloat();
                m_parentType = dis.ReadInt();
                m_effectPos = dis.ReadUTF();
                m_moveUpheight = dis.ReadFloat();
                m_moveUpTime = dis.ReadFloat();
                m_moveDownTime = dis.ReadFloat();
                m_movepauseTime = dis.ReadFloat();
                m_noMoveTime = dis.ReadFloat();
                m_audioName = dis.ReadUTF();
                m_audioTime = dis.ReadFloat();
                m_audioDelay = dis.ReadFloat();
            }
        }

    }
}
