/*
 * Describes one shape that a part definition can use: the owning part definition id, names, the
 * plugin and program that produce the shape, a remark, a path flag and a list of parameter
 * definitions. Instances are built from explicit values, from a database row through RowToObject,
 * or empty. Several getters replace a null field with a placeholder: a single space for some and
 * an empty string for others. Callers testing for emptiness must therefore know which placeholder
 * applies. Parameters are kept in an untyped ArrayList that is reached only through Add, Remove
 * and ParamEntityCount.
 */
using System.Collections;
using System.Data;
using quaveTia.Common;


namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// Serializable also covers the parameter list, so binary serialization succeeds only if the
    /// list's items are serializable as well.
    /// </summary>
    [System.Serializable]
    public class CPartShapeDefineEntity : CBaseEntity
    {
        private string m_PartDefineID;
        private string m_Name;
        private string m_DisplayName;
        private string m_ProgramName;
        private string m_PluginID;
        private string m_ProgramDescription;
        private string m_ShapeRemark;
        private bool m_IsPath;
        private ArrayList m_ShapeParamDefineEntitys = new ArrayList();

        /// <summary>
        /// Name, ShapeRemark and the inherited ID are not set here. Name and ShapeRemark therefore
        /// read back as a single space until they are assigned.
        /// </summary>
        public CPartShapeDefineEntity(string APartDefineID, string ADisplayName, string AProgramName, string APluginID, string AProgramDescription)
        {
            m_DisplayName = ADisplayName;
            m_PluginID = APluginID;
            m_PartDefineID = APartDefineID;
            m_ProgramName = AProgramName;
            m_ProgramDescription = AProgramDescription;
        }

        /// <summary>
        /// A failure inside RowToObject is not visible to the caller of this constructor. The
        /// object is left with whatever fields were read before the error.
        /// </summary>
        public CPartShapeDefineEntity(System.Data.DataRow ADataRow)
        {
            RowToObject(ADataRow);
        }

        public CPartShapeDefineEntity()
        {
        }

        public string ShapeRemark
        {
            get
            {
                // After RowToObject, a DBNull remark is stored as an empty string, so this getter
                // returns "" rather than " ". Only a remark that was never set yields the space.
                if (m_ShapeRemark == null)
                {
                    return " ";
                }
                else
                {
                    return m_ShapeRemark;
                }
            }
            set
            {
                m_ShapeRemark = value;
            }
        }

        /// <summary>
        /// Read-only: only the five-argument constructor and RowToObject set it, and a null value
        /// reads as an empty string.
        /// </summary>
        public string ProgramDescription
        {
            get
            {
                if (m_ProgramDescription == null)
                {
                    return "";
                }
                return m_ProgramDescription;
            }
        }
        public string Name
        {
            get
            {
                if (m_Name == null)
                {
                    return " ";
                }
                else
                {

                    return m_Name;
                }

            }
            set
            {
                m_Name = value;
            }
        }
        public string PartDefineID
        {
            get
            {
                // Unlike Name and DisplayName, a null id reads as an empty string rather than a
                // space.
                if (m_PartDefineID == null)
                {
                    return "";
                }
                else
                {
                    return m_PartDefineID;
                }

            }
        }
        public string DisplayName
        {
            get
            {
                if (m_DisplayName == null)
                {
                    return " ";
                }
                else
                {
                    return m_DisplayName;
                }

            }
            set
            {
                m_DisplayName = value;
            }
        }

        public string ProgramName
        {
            get
            {

                if (m_ProgramName == null)
                {
                    return " ";
                }
                else
                {

                    return m_ProgramName;
                }

            }

        }
        public string PluginID
        {
            get
            {

                if (m_PluginID == null)
                {
                    return " ";
                }
                else
                {
                    return m_PluginID;
                }
            }

        }
        public int ParamEntityCount
        {
            get
            {
                return m_ShapeParamDefineEntitys.Count;
            }
        }

        /// <summary>
        /// Accepts duplicates and null, and always returns true.
        /// </summary>
        public bool Add(CPluginParamDefineEntity AParamDefineEntity)
        {
            m_ShapeParamDefineEntitys.Add(AParamDefineEntity);
            return true;
        }

        public bool Remove(CPluginParamDefineEntity AParamDefineEntity)
        {
            // Removes only the first item equal to the argument. A missing item is ignored, and
            // true is still returned.
            m_ShapeParamDefineEntitys.Remove(AParamDefineEntity);
            return true;
        }

        public bool IsPath
        {
            get
            {
                return m_IsPath;
            }
            set
            {
                m_IsPath = value;
            }
        }

        public override bool RowToObject(DataRow ADataRow)
        {
            bool bResult = false;
            try
            {
                DataRow dr = ADataRow;
                
                m_Name = System.Convert.IsDBNull(dr["m_name"]) ? string.Empty : dr["m_name"].ToString();
                m_DisplayName = System.Convert.IsDBNull(dr["m_displayname"]) ? string.Empty : dr["m_displayname"].ToString();
                m_PartDefineID = System.Convert.IsDBNull(dr["m_partdefine_id"]) ? string.Empty : dr["m_partdefine_id"].ToString();
                // The shape id goes to the inherited ID property rather than to a field of this
                // class.
                this.ID = System.Convert.IsDBNull(dr["m_shape_id"]) ? string.Empty : dr["m_shape_id"].ToString();
                m_ProgramName = System.Convert.IsDBNull(dr["m_program_name"]) ? string.Empty : dr["m_program_name"].ToString();
                m_PluginID = System.Convert.IsDBNull(dr["m_plugin_id"]) ? string.Empty : dr["m_plugin_id"].ToString();
                m_ProgramDescription = System.Convert.IsDBNull(dr["m_description"]) ? string.Empty : dr["m_description"].ToString(); ;
                m_ShapeRemark = System.Convert.IsDBNull(dr["m_remark"]) ? string.Empty : dr["m_remark"].ToString();
                // DBNull gives false. Any text other than "True" or "False" in any case throws,
                // and the method returns false with the earlier fields already set.
                m_IsPath = !System.Convert.IsDBNull(dr["m_ispath"]) && bool.Parse(dr["m_ispath"].ToString());

                bResult = true;
            }
            catch (System.Exception ex)
            {
                bResult = false;
                // m_ErrorManager is inherited from CBaseEntity and receives the exception message.
                m_ErrorManager.RaiseException(ex.Message);
            }
            return bResult;

        }

       
    }
}
