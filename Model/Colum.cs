/*
 * Holds one database column's description: its name, type, default value, length, nullability and
 * foreign-key link. The object-taking constructors turn loosely typed values into these fields and
 * fill more of them as more arguments are passed, while the foreign-key fields are only ever set
 * through their properties.
 */
using System;

namespace Model
{
    public class Colum
    {
        private string m_ColumName;

        public string ColumName
        {
            get { return m_ColumName; }
            set { m_ColumName = value; }
        }

        private string m_ColumDbType;

        public string ColumDbType
        {
            get { return m_ColumDbType; }
            set { m_ColumDbType = value; }
        }

        private string m_ColumDefaultValue;

        public string ColumDefaultValue
        {
            get { return m_ColumDefaultValue; }
            set { m_ColumDefaultValue = value; }
        }

        private int m_FieldLength;

        public int FieldLength
        {
            get { return m_FieldLength; }
            set { m_FieldLength = value; }
        }

        private bool m_IsNullAble;

        public bool IsNullAble
        {
            get { return m_IsNullAble; }
            set { m_IsNullAble = value; }
        }

        /// <summary>
        /// No constructor sets this or the two fields below, so they stay false or null until
        /// assigned directly.
        /// </summary>
        private bool m_IsFK;

        public bool IsFK
        {
            get { return m_IsFK; }
            set { m_IsFK = value; }
        }

        private string m_FKTableName;

        public string FKTableName
        {
            get { return m_FKTableName; }
            set { m_FKTableName = value; }
        }

        private string m_PKColumName;

        public string PKColumName
        {
            get { return m_PKColumName; }
            set { m_PKColumName = value; }
        }

        /// <summary>
        /// Leaves every field at its default: null strings, zero length and false flags.
        /// </summary>
        public Colum()
        {

        }

        public Colum(string columname, string coldbtype)
        {
            m_ColumName = columname;
            m_ColumDbType = coldbtype;
        }

        public Colum(object columname, object coldbtype, object coldefaultval)
        {
            // If the name or type is null, the constructor returns at once and every field keeps
            // its default, including the default value.
            if (columname == null || coldbtype == null)
            {
                return;
            }
            m_ColumName = columname.ToString();
            m_ColumDbType = coldbtype.ToString();
            m_ColumDefaultValue = coldefaultval.ToString();
        }

        public Colum(object columname, object coldbtype, object coldefaultval, object filedLegth)
        {
            if (columname == null || coldbtype == null)
            {
                return;
            }
            m_ColumName = columname.ToString();
            m_ColumDbType = coldbtype.ToString();
            m_ColumDefaultValue = coldefaultval.ToString();
            // Convert.ToInt32 accepts boxed numbers or numeric strings, so 255 or "255" both give
            // 255, and a null argument gives 0.
            m_FieldLength = Convert.ToInt32(filedLegth);
        }

        public Colum(object columname, object coldbtype, object coldefaultval, object filedLegth, object isnullable)
        {
            if (columname == null || coldbtype == null)
            {
                return;
            }
            m_ColumName = columname.ToString();
            m_ColumDbType = coldbtype.ToString();
            m_ColumDefaultValue = coldefaultval.ToString();
            m_FieldLength = Convert.ToInt32(filedLegth);
            // Only a value that converts to exactly 1 marks the column nullable: 1 or "1" gives
            // true, while 0 or 2 gives false.
            m_IsNullAble = Convert.ToInt32(isnullable) == 1;
        }
    }
}
