/*
 * Represents a plugin parameter definition and extends CBaseEntity, which supplies the ID property
 * and error manager used here. The object can be built from an explicit parent ID, name and
 * description, from a database row, or empty. Every string getter returns an empty string in place
 * of null. ParentID has no setter, so it changes only through a constructor or RowToObject.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    [Serializable()]
    public class CPluginParamDefineEntity : CBaseEntity
    {
        #region private 字段

        private string m_ParentID;
        private string m_Name;
        private string m_DisplayName;
        private string m_Formula;
        private string m_Description;

        #endregion

        #region 构造、初始化

        /// <summary>
        /// DisplayName and Formula stay null here, and their getters report them as empty strings.
        /// </summary>
        public CPluginParamDefineEntity(string AParentID, string AName, string ADescription)
        {
            this.m_ParentID = AParentID;
            this.m_Name = AName;
            this.m_Description = ADescription;
        }

        public CPluginParamDefineEntity(DataRow ADataRow)
        {
            // This constructor ignores the bool from RowToObject, so a failed load still yields an
            // object in which only the fields set before the failure are filled.
            this.RowToObject(ADataRow);
        }

        public CPluginParamDefineEntity()
        { 
        }

        #endregion

        #region 属性

        /// <summary>
        /// Read-only; filled from the m_shape_id column by RowToObject.
        /// </summary>
        public string ParentID
        {
            get
            {
                return this.m_ParentID == null ? "" : this.m_ParentID;
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name == null ? "" : this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.m_DisplayName == null ? "" : this.m_DisplayName;
            }
            set
            {
                this.m_DisplayName = value;
            }
        }

        public string Formula
        {
            get
            {
                return this.m_Formula == null ? "" : this.m_Formula;
            }
            set
            {
                this.m_Formula = value;
            }
        }

        public string Description
        {
            get
            {
                return this.m_Description == null ? "" : this.m_Description;
            }
            set
            {
                this.m_Description = value;
            }
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// Overrides the base row loader. The m_paramdefine_id column goes into the inherited ID
        /// property, m_shape_id becomes the parent ID and m_value becomes the formula. DBNull in
        /// any of these columns becomes an empty string.
        /// </summary>
        public override bool RowToObject(DataRow ADataRow)
        {
            bool result = false;
            try
            {
                DataRow dr = ADataRow;
                this.ID = Convert.IsDBNull(dr["m_paramdefine_id"]) ? string.Empty : dr["m_paramdefine_id"].ToString();
                this.m_ParentID = Convert.IsDBNull(dr["m_shape_id"]) ? string.Empty : dr["m_shape_id"].ToString();
                this.m_Name = Convert.IsDBNull(dr["m_name"]) ? string.Empty : dr["m_name"].ToString();
                this.m_Formula = Convert.IsDBNull(dr["m_value"]) ? string.Empty : dr["m_value"].ToString();
                this.m_DisplayName = Convert.IsDBNull(dr["m_displayname"]) ? string.Empty : dr["m_displayname"].ToString();
                this.m_Description = Convert.IsDBNull(dr["m_description"]) ? string.Empty : dr["m_description"].ToString();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                this.m_ErrorManager.RaiseException(ex.Message);
            }

            return result;
        }

        #endregion
    }
}
