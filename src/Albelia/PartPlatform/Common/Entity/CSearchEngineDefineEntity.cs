/*
 * Represents one search engine definition: brand, catalog and engine IDs, code, name, plugin ID,
 * program name, and the condition names the engine's program defines. RowToObject copies these
 * from a database row and maps DBNull to an empty string. It reports a failure through the error
 * manager and a false return. The class is serializable with its error-manager field excluded. It
 * uses ClassInterfaceType.None, so no class interface is generated for COM clients.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 查询器
    /// </summary>
    [Serializable()]
    [ClassInterface(ClassInterfaceType.None)]
    public class CSearchEngineDefineEntity
    {
        #region 属性

       

        /// <summary>
        /// 品牌编码
        /// </summary>
        public string BrandID
        {
            get { return this.m_BrandID; }
            set { this.m_BrandID = value; }
        }
        /// <summary>
        /// 类别编号
        /// </summary>
        public string CatalogID
        {
            get { return this.m_CatalogID; }
            set { this.m_CatalogID = value; }
        }
        /// <summary>
        /// 查询器编号
        /// </summary>
        public string EngineID
        {
            get { return this.m_EngineID; }
            set { this.m_EngineID = value; }
        }
        /// <summary>
        /// 查询器编码
        /// </summary>
        public string Code
        {
            get { return this.m_Code; }
            set { this.m_Code = value; }
        }
        /// <summary>
        /// 查询器名称
        /// </summary>
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        /// <summary>
        /// 查询器程序中定义的条件名称
        /// 用逗号分隔
        /// </summary>
        public string Facts
        {
            get { return this.m_Facts; }
            set { this.m_Facts = value; }
        }
       
        /// <summary>
        /// 插件编码
        /// </summary>
        public string PluginID
        {
            get { return this.m_PluginID; }
            set { this.m_PluginID = value; }
        }

        /// <summary>
        /// 设计程序名称
        /// </summary>
        public string ProgramName
        {
            get { return this.m_ProgramName; }
            set { this.m_ProgramName = value; }
        }
        #endregion

        #region private 字段

        /// <summary>
        /// Every string starts empty, so the properties return an empty string rather than null
        /// before a row is loaded.
        /// </summary>
        private string m_BrandID = string.Empty;
        private string m_CatalogID = string.Empty;
        private string m_EngineID = string.Empty;
        private string m_Code = string.Empty;
        private string m_Name = string.Empty;
        private string m_Facts = string.Empty;
        private string m_PluginID = string.Empty;
        private string m_ProgramName = string.Empty;


        /// <summary>
        /// Excluded from serialization, so a deserialized instance does not carry this helper.
        /// </summary>
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        #endregion

        #region 构造、初始化
        public CSearchEngineDefineEntity()
        {
           
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// Reads eight columns by name, and all eight must exist in the row's table. A missing one
        /// makes the indexer throw, and the copy ends with false. Fields copied before the failing
        /// column keep their new values.
        /// </summary>
        public bool RowToObject(DataRow p_drCurr)
        {
            bool result = false;
            try
            {
                DataRow tmpRow = p_drCurr;

                this.m_Name = Convert.IsDBNull(tmpRow["m_name"]) ? string.Empty : tmpRow["m_name"].ToString();
                this.m_BrandID = Convert.IsDBNull(tmpRow["m_brand_id"]) ? string.Empty : tmpRow["m_brand_id"].ToString();
                this.m_CatalogID = Convert.IsDBNull(tmpRow["m_catalog_id"]) ? string.Empty : tmpRow["m_catalog_id"].ToString();
                this.m_Code = Convert.IsDBNull(tmpRow["m_code"]) ? string.Empty : tmpRow["m_code"].ToString();
                this.m_EngineID = Convert.IsDBNull(tmpRow["m_engine_id"]) ? string.Empty : tmpRow["m_engine_id"].ToString();
                this.m_PluginID = Convert.IsDBNull(tmpRow["m_plugin_id"]) ? string.Empty : tmpRow["m_plugin_id"].ToString();
                this.m_ProgramName = Convert.IsDBNull(tmpRow["m_program_name"]) ? string.Empty : tmpRow["m_program_name"].ToString();
                // The facts text is stored exactly as it appears in the column; nothing here
                // splits it on commas.
                this.m_Facts = Convert.IsDBNull(tmpRow["m_facts"]) ? string.Empty : tmpRow["m_facts"].ToString();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                // The exception message is handed to the error manager, and false is returned.
                this.m_ErrorManager.RaiseException(ex.Message);
            }

            return result;
        }
        #endregion
    }
}
