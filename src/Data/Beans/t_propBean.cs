/*
 * Holds one read-only prop record of eleven fields that LoadData decodes from a DataInputStream.
 * The read order is four ints, a string, a float list, a string, two ints, an int list and a
 * PropValue. In this record name and desc are ints, not strings. The values and buff getters
 * return the stored lists themselves, so edits made through them change this bean.
 */
using System.Collections.Generic;
namespace Data.Beans
{
    public class t_propBean
    {
        private int m_t_id;
        public int t_id
        {
            get
            {
                return m_t_id;
            }
        }
        private int m_name;
        public int name
        {
            get
            {
                return m_name;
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
        private int m_type1;
        public int type1
        {
            get
            {
                return m_type1;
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
        private List<float> m_values;
        public List<float> values
        {
            get
            {
                return m_values;
            }
        }
        /// <summary>
        /// stringValues is kept as one raw string beside the float list values; nothing here splits
        /// or parses it.
        /// </summary>
        private string m_stringValues;
        public string stringValues
        {
            get
            {
                return m_stringValues;
            }
        }
        private int m_desc;
        public int desc
        {
            get
            {
                return m_desc;
            }
        }
        private int m_useType;
        public int useType
        {
            get
            {
                return m_useType;
            }
        }
        private List<int> m_buff;
        public List<int> buff
        {
            get
            {
                return m_buff;
            }
        }
        /// <summary>
        /// package is read last, after buff, and its layout is whatever ReadPropValue expects.
        /// </summary>
        private PropValue m_package;
        public PropValue package
        {
            get
            {
                return m_package;
            }
        }
        public void LoadData(DataInputStream dis)
        {
            // A null stream leaves the lists and package at their defaults.
            if (dis != null)
            {
                m_t_id = dis.ReadInt();
                m_name = dis.ReadInt();
                m_type = dis.ReadInt();
                m_type1 = dis.ReadInt();
                m_icon = dis.ReadUTF();
                m_values = dis.ReadListFloat();
                m_stringValues = dis.ReadUTF();
                m_desc = dis.ReadInt();
                m_useType = dis.ReadInt();
                // buff holds ints, unlike values, so it uses ReadListInt where values uses
                // ReadListFloat.
                m_buff = dis.ReadListInt();
                m_package = dis.ReadPropValue();
            }
        }

    }
}
