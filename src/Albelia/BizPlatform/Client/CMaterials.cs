/*
 * Material record holding a code and a name. RowToObject fills both from a data row; the
 * properties read and write the two backing fields directly.
 */
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 物料类
    /// </summary>
    public class CMaterials : CBaseControllerEx, IMaterials
    {
        #region 字段
        /// <summary>
        /// Both fields start as the empty string, so a new object returns non-null values until a
        /// caller assigns null.
        /// </summary>
        private string m_Code = string.Empty;//编码
        private string m_Name = string.Empty;//名称
        #endregion

        public CMaterials()
            : base()
        {
            
        }

        #region 属性
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get
            { 
                return m_Code; 
            }
            set 
            {
                m_Code = value; 
            }
		}

		/// <summary>
        /// 名称
        /// </summary>
        public string Name
		{
			get 
            {
                return m_Name;
            }
            set 
            { 
                m_Name = value;
            }
		}
        #endregion

        #region 方法
        /// <summary>
        /// 将指定的行映射到对象之中去
        /// </summary>
        /// <param name="ARow"></param>
        public void RowToObject(System.Data.DataRow ARow)
        {
            // A null row leaves the current values unchanged. Otherwise the row must have
            // m_component_code and m_name columns, or the DataRow indexer throws
            // ArgumentException. Code comes from m_component_code, not from a column named after
            // it. DBNull cells become empty strings through ToString.
            if (ARow != null)
            {
                this.Code = ARow["m_component_code"].ToString();
                this.Name = ARow["m_name"].ToString();
            }
        }
        #endregion
    }
}
