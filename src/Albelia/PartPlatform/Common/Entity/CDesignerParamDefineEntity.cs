/*
 * Holds one design parameter's definition: its brand and design component, its ID, name, display
 * name, editor, value type, default value and visibility. An instance is built empty, built from a
 * brand, component and name, or filled from a data row through RowToObject. RowToObject reads
 * fixed column names and reports failure through its return value and the error manager instead of
 * throwing.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	using System;
    using System.Runtime.InteropServices;
    using quaveTia.Common;
    using System.Data;

    /// <summary>
    /// 设计参数实体类，存放设计参数信息
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CDesignerParamDefineEntity
	{
        #region private 成员

        private string m_BrandID = string.Empty;
        private string m_DesignerID = string.Empty;
        private string m_ParamID = string.Empty;
        private string m_Name = string.Empty;
        private string m_DisplayName = string.Empty;
        private string m_EditorID = string.Empty;
        private ParamValueType m_ValueType = ParamValueType.String;
        /// <summary>
        /// Declared as object so it can hold whatever the data row supplies. It starts as an empty
        /// string, but RowToObject puts a boxed int 0 here when the column is null.
        /// </summary>
        private object m_DefaultValue = string.Empty;
        private string m_Description = string.Empty;
        private bool m_IsShow = true;
        /// <summary>
        /// Marked NonSerialized, so binary serialization of this Serializable class skips the error
        /// helper. After such deserialization the field is null, because field initializers do not
        /// run then.
        /// </summary>
        [NonSerialized]
        private quaveTia.Common.ErrorManagerHelper m_ErrorManager = new quaveTia.Common.ErrorManagerHelper(false);

        #endregion

        #region public 属性

        /// <summary>
        /// 获取或设置是否可见
        /// </summary>
        public bool IsShow
        {
            get { return m_IsShow; }
            set { m_IsShow = value; }
        }
        
        /// <summary>
        /// 获取或者设置品牌ID
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        /// <summary>
        /// 获取或者设置设计组件ID
        /// </summary>
        public string DesignerID
        {
            get { return m_DesignerID; }
            set { m_DesignerID = value; }
        }
        /// <summary>
        /// 获取或者设置设计参数ID
        /// </summary>
        public string ParamID
        {
            get { return m_ParamID;}
            set { m_ParamID = value;}
        }

        /// <summary>
        /// 获取或者设置参数的名称
        /// </summary>
        public string Name
        {
            get 
            { 
                return m_Name;
            }
            set { m_Name = value;}
        }

        /// <summary>
        /// 获取或者设置参数的显示名称
        /// </summary>
        public string DisplayName
        {
            get { return m_DisplayName;}
            set { m_DisplayName = value;}
        }

        /// <summary>
        /// 获取或者设置参数的编辑器ID
        /// </summary>
        public string EditorID
        {
            get { return m_EditorID;}
            set { m_EditorID = value;}
        }

        /// <summary>
        /// 获取或者设置参数值的类型
        /// </summary>
        public ParamValueType ValueType
        {
            get { return m_ValueType;}
            set { m_ValueType = value;}
        }

        /// <summary>
        /// 获取或者设置参数的默认值
        /// </summary>
        public object DefaultValue
        {
            get { return m_DefaultValue;}
            set { m_DefaultValue = value;}
        }
        
        /// <summary>
        /// 获取或者设置参数的描述信息
        /// </summary>
        public string Description
        {
            get { return m_Description;}
            set { m_Description = value;}
        }

        #endregion

        /// <summary>
        /// 初始化类(CDesignerParamDefineEntity)的一个新实例
        /// </summary>
        public CDesignerParamDefineEntity()
		{ }

        /// <summary>
        /// 初始化类(CDesignerParamDefineEntity)的一个新实例
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ADesignerID">设计组件ID</param>
        /// <param name="AName">参数名称</param>
        public CDesignerParamDefineEntity(string ABrandID, string ADesignerID, string AName):this()
        {
            // The constructor chains to the parameterless one, so every other field keeps its
            // initializer value: empty strings, String type, an empty-string default and IsShow
            // true.
            m_BrandID = ABrandID;
            m_DesignerID = ADesignerID;
            m_Name = AName;
        }

        /// <summary>
        /// 将数据集中指定的一行的数据取出并且转换为当前类的实例
        /// </summary>
        /// <param name="p_drCurr">指定的数据集</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool RowToObject(DataRow p_drCurr)
        {
            // Starts false so every exception path returns false; only reaching the end of the try
            // block sets it true.
            bool rResult = false;
            try
            {
                DataRow dr = p_drCurr;
                // Columns are read by literal name, and a missing column makes the indexer throw,
                // which the catch turns into a false result. Fields assigned before the failing
                // column keep their new values.
                m_BrandID = dr["m_brand_id"].ToString();
                m_DesignerID = dr["m_designer_id"].ToString();
                m_ParamID = dr["m_param_id"].ToString();
                m_Name = dr["m_name"].ToString();
                m_EditorID = dr["m_editor_id"].ToString();
                // A null type column yields Integer, not the field's String default. Otherwise the
                // text is parsed as an int and cast with no range check, e.g. "2" becomes
                // (ParamValueType)2, and non-numeric text throws.
                m_ValueType = (Convert.IsDBNull(dr["m_value_type"]) ? ParamValueType.Integer : (ParamValueType)int.Parse(dr["m_value_type"].ToString()));
                // A null default becomes a boxed int 0; any other value is stored as the raw
                // column object, not converted to match ValueType.
                m_DefaultValue = Convert.IsDBNull(dr["m_defvalue"]) ? (object)0 : dr["m_defvalue"];
                m_DisplayName = dr["m_display_name"].ToString();
                m_IsShow = ExConvert.ToBoolean(dr["m_is_show"]);
                rResult = true;
            }
            catch (Exception ex)
            {
                rResult = false;
                // Only the message text is passed on to the error manager.
                m_ErrorManager.RaiseException(ex.Message);
            }
            return rResult;
        }
	}
}
