/*
 * Holds one named parameter (its name, its database type name, its value and the value's type
 * name) and turns it into bytes and back through CDataWrapHelper. RowToObject rebuilds a parameter
 * from a DataRow whose m_Data column holds the value's bytes, using the stored type name to
 * restore the value.
 */
using System.Data;
using System.Text;

namespace quaveTia.Common
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CExDataParameter : IExDataParameter
    {
        private object m_Data;

        private string m_DbTypeName = string.Empty;
        public string ValueTypeName
        {
            get
            {
                return m_ValueTypeName;
            }
            set
            {
                m_ValueTypeName = value;
            }
        }
        private string m_ValueTypeName = string.Empty;
        private string m_ParameterName = string.Empty;
        public CExDataParameter()
        {
        }

        public byte[] ToBytes()
        {
            // Returns null, not an empty array, when no value has been set.
            byte[] retValue = null;
            if (this.Value != null)
            {
                retValue = CDataWrapHelper.GetBytes(this.Value);
            }
            return retValue;
        }

        #region IExDataParameter 成员

        public string DbTypeName
        {
            get
            {
                return m_DbTypeName;
            }
            set
            {
                m_DbTypeName = value;
            }
        }

        public string ParameterName
        {
            get
            {
                return m_ParameterName;
            }
            set
            {
                m_ParameterName = value;
            }
        }

        public object Value
        {
            get
            {
                return m_Data;
            }
            set
            {
                // Null assignments are ignored, so the previous value and type name stay. A
                // non-null value also overwrites ValueTypeName with its runtime type's short name;
                // for example, assigning 42 sets it to "Int32".
                if (value != null)
                {
                    m_Data = value;
                    this.m_ValueTypeName = value.GetType().Name;
                }
            }
        }

        public void RowToObject(DataRow ARow)
        {
            // The row's table must have all four columns read here; indexing a DataRow by a
            // missing column name throws.
            this.ParameterName = ARow["m_ParameterName"].ToString();
            this.DbTypeName = ARow["m_DbTypeName"].ToString();
            byte[] AData = ExConvert.ToBytes(ARow["m_Data"]);
            // The type name must be set before the value is rebuilt because ToValue needs it. The
            // Value setter then overwrites it with the rebuilt object's own type name.
            this.ValueTypeName = ARow["m_valuetypename"].ToString();
            this.Value = CDataWrapHelper.ToValue(this.ValueTypeName, AData);
        }

        #endregion
    }
}
