/*
 * Holds one designer program definition in memory: identifying codes, display text, plugin and
 * picture references, links to a part definition and template, and lists of parameter and sector
 * definitions. RowToObject fills the scalar fields from a database row and maps DBNull to an empty
 * string. The two lists, DisplayName and Order are not read from the row and are left for other
 * code to set through their properties. The class is marked serializable, but its error-manager
 * field is excluded from serialization.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 设计程序实体
    /// </summary>
    [Serializable]
    public class CDesignerDefineEntity
    {

        /// <summary>
        /// 品牌编码
        /// </summary>
        public string BrandID
        {
            get { return this.m_BrandID; }
            set { this.m_BrandID = value; }
        }

        /// <summary>
        /// 设计程序编码
        /// </summary>
        public string DesignerID
        {
            get { return this.m_DesignerID; }
            set { this.m_DesignerID = value; }
        }
        public string Code
        {
            get { return this.m_Code; }
            set { this.m_Code = value; }
        }
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set { this.m_DisplayName = value; }
        }
        public string PluginID
        {
            get { return this.m_PluginID; }
            set { this.m_PluginID = value; }
        }
        public string PicturePath
        {
            get { return this.m_PicturePath; }
            set { this.m_PicturePath = value; }
        }
        public string ProgramName
        {
            get { return this.m_ProgramName; }
            set { this.m_ProgramName = value; }
        }

        public string Description
        {
            get { return this.m_Description; }
            set { this.m_Description = value; }
        }

        public string ProgramDescription
        {
            get { return this.m_ProgramDescription; }
            set { this.m_ProgramDescription = value; }
        }

        /// <summary>
        /// 设计程序参数定义列表
        /// </summary>
        public List<CDesignerParamDefineEntity> DesignerParamList
        {
            // The list starts empty but not null; the setter accepts any value, including null.
            get { return this.m_DesignerParamList; }
            set { this.m_DesignerParamList = value; }
        }

        public List<CDesignerSectorDefineEntity> DesignerSectorList
        {
            get { return this.m_DesignerSectorList; }
            set { this.m_DesignerSectorList = value; }
        }

        public string PartDefineID
        {
            get { return m_PartDefineID; }
            set { m_PartDefineID = value; }
        }

        public string PartTemplateID
        {
            get { return m_PartTemplateID; }
            set { m_PartTemplateID = value; }
        }
        
        /// <summary>
        /// Order is not read from a row; it stays 0 until set.
        /// </summary>
        private int m_Order = 0;
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public string BelreviaDimensionProgramID
        {
            get { return m_belrevia_dimension_program_id; }
            set { m_belrevia_dimension_program_id = value; }
        }

        #region 公共函数
        /// <summary>
        /// Each column is looked up by name, so a row lacking any required column fails with an
        /// exception from the indexer. Fields assigned before that point keep their new values, and
        /// later ones keep what they had.
        /// </summary>
        public bool RowToObject(System.Data.DataRow ARow)
        {
            bool result = false;
            try
            {
                System.Data.DataRow dr = ARow;
                this.m_BrandID = Convert.IsDBNull(dr["m_brand_id"]) ? string.Empty : dr["m_brand_id"].ToString();
                this.m_DesignerID = Convert.IsDBNull(dr["m_designer_id"]) ? string.Empty : dr["m_designer_id"].ToString();
                this.m_PluginID = Convert.IsDBNull(dr["m_plugin_id"]) ? string.Empty : dr["m_plugin_id"].ToString();
                this.m_Code = Convert.IsDBNull(dr["m_code"]) ? string.Empty : dr["m_code"].ToString();
                this.m_Name = Convert.IsDBNull(dr["m_name"]) ? string.Empty : dr["m_name"].ToString();
                this.m_PicturePath = Convert.IsDBNull(dr["m_picture_path"]) ? string.Empty : dr["m_picture_path"].ToString();
                this.m_ProgramName = Convert.IsDBNull(dr["m_program_name"]) ? string.Empty : dr["m_program_name"].ToString();
                // The Description property is filled from the m_remark column.
                this.m_Description = Convert.IsDBNull(dr["m_remark"]) ? string.Empty : dr["m_remark"].ToString();
                this.m_ProgramDescription = Convert.IsDBNull(dr["m_program_description"]) ? string.Empty : dr["m_program_description"].ToString();
                // These two columns are read without a DBNull test; DBNull.Value.ToString()
                // returns an empty string, so the outcome matches the other fields.
                this.m_PartDefineID = dr["m_partdefine_id"].ToString();
                this.m_PartTemplateID = dr["m_template_id"].ToString();
                // This column is optional: a row from a table without it sets the ID to an empty
                // string instead of failing.
                if (ARow.Table.Columns.Contains("m_belrevia_dimension_program_id"))
                {
                    this.m_belrevia_dimension_program_id = dr["m_belrevia_dimension_program_id"].ToString();
                }
                else
                {
                    this.m_belrevia_dimension_program_id = string.Empty;
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                // Only the exception's message is passed on, and the method then returns false.
                this.m_ErrorManager.RaiseException(ex.Message);
            }

            return result;
        }
        #endregion


        #region private 字段

        /// <summary>
        /// Scalar fields start as empty strings, so these properties return an empty string rather
        /// than null until a value is assigned.
        /// </summary>
        private string m_BrandID = string.Empty;
        private string m_DesignerID = string.Empty;
        private string m_PluginID = string.Empty;
        private string m_Code = string.Empty;
        private string m_Name = string.Empty;
        private string m_DisplayName = string.Empty;
        private string m_PicturePath = string.Empty;
        private string m_ProgramName = string.Empty;
        private string m_Description = string.Empty;
        private string m_ProgramDescription = string.Empty;
        private string m_PartDefineID = string.Empty;
        private string m_PartTemplateID = string.Empty;
        private string m_belrevia_dimension_program_id = string.Empty;

        private List<CDesignerParamDefineEntity> m_DesignerParamList = new List<CDesignerParamDefineEntity>();
        private List<CDesignerSectorDefineEntity> m_DesignerSectorList = new List<CDesignerSectorDefineEntity>();

        /// <summary>
        /// Excluded from serialization, so a deserialized instance does not carry this helper.
        /// </summary>
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
        #endregion
    }
}
