/*
 * Holds one product catalog node: brand and catalog IDs, code, name, key, full path, display
 * index, remark, shortcut flag and sort, visibility, and four layout values (distance from the
 * ground, top-to-ground, desktop, plinth). RowToObject loads the node from a data row. The base
 * columns must exist, while the four layout columns are read only when the table has them, so
 * tables without them still load.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	using System;
    using System.Data;
    using quaveTia.Common;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 产品目录实体
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public partial class CProductCatalogEntity
	{
        private string m_Brand_ID = string.Empty;
        private string m_Catalog_ID = string.Empty;
        private string m_Code = string.Empty;
        private string m_Name = string.Empty;
        private string m_Key = string.Empty;
        private int m_Index = 0;
        private string m_Remark = string.Empty;
        private bool m_IsShortcut = false;
        private string m_ShorcutSort = string.Empty;
        /// <summary>
        /// 获取或者设置快捷菜单中的排序号.
        /// </summary>
        public string ShorcutSort
        {
            get { return m_ShorcutSort; }
            set { m_ShorcutSort = value; }
        }
        private string m_CatalogPath = string.Empty;
        /// <summary>
        /// 获取或者设置产品目录完整路径
        /// </summary>
        public string CatalogPath
        {
            get { return m_CatalogPath; }
            set { m_CatalogPath = value; }
        }
        /// <summary>
        /// Defaults to true, unlike the false defaults of the other flags here; RowToObject
        /// replaces it from m_visible.
        /// </summary>
        private bool m_Visible = true;
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        /// <summary>
        /// 获取或者设置分类所属品牌的ID
        /// </summary>
        public string BrandID
        {
            get { return m_Brand_ID;}
            set { m_Brand_ID = value;}
        }

        /// <summary>
        /// 获取或者设置分类的ID
        /// </summary>
        public string CatalogID
        {
            get { return m_Catalog_ID; }
            set { m_Catalog_ID = value; }
        }

        /// <summary>
        /// 获取或者设置分类编码
        /// </summary>
        public string Code
        {
            get { return m_Code;}
            set { m_Code = value;}
        }

        /// <summary>
        /// 获取或者设置分类名称
        /// </summary>
        public string Name
        {
            get { return m_Name;}
            set { m_Name = value;}
        }

        /// <summary>
        /// 获取或者设置分类关键字
        /// </summary>
        public string Key
        {
            get { return m_Key;}
            set { m_Key = value;}
        }

        /// <summary>
        /// 获取或者设置是否为快捷菜单
        /// </summary>
        public bool IsShortcut
        {
            get { return m_IsShortcut; }
            set { m_IsShortcut = value; }
        }

        /// <summary>
        /// 获取或者设置分类显示的排序位置
        /// </summary>
        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        /// <summary>
        /// 获取或者设置备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }

        /// <summary>
        /// 获取或者设置该分类是否可见
        /// </summary>
        public bool Visible
        {
            get { return m_Visible;}
            set { m_Visible = value;}
        }

        /// <summary>
        /// 离地距离
        /// </summary>
        private double m_from_ground = 0;
        /// <summary>
        /// Loaded only when the m_from_ground column exists; otherwise it keeps 0 or its earlier
        /// value.
        /// </summary>
        public double FromGround
        {
            get { return m_from_ground; }
            set { m_from_ground = value; }
        }
        /// <summary>
        /// 是否吊顶地
        /// </summary>
        private bool m_IsTopToGround = false;
        public bool IsTopToGround
        {
            get { return m_IsTopToGround; }
            set { m_IsTopToGround = value; }
        }
        /// <summary>
        /// 是否具有台面
        /// </summary>
        private bool m_HasDesktop = false;
        public bool HasDesktop
        {
            get { return m_HasDesktop; }
            set { m_HasDesktop = value; }
        }
        /// <summary>
        /// 是否具有地脚
        /// </summary>
        private bool m_HasPlinth = false;
        public bool HasPlinth
        {
            get { return m_HasPlinth; }
            set { m_HasPlinth = value; }
        }
        /// <summary>
        /// 初始化类(CProductCatalogEntity)的一个新实例
        /// </summary>
        public CProductCatalogEntity()
		{}


        /// <summary>
        /// 将数据集中指定的一行的数据取出并且转换为当前类的实例
        /// </summary>
        /// <param name="ARow">指定的数据集</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool RowToObject(DataRow ARow)
        {
            bool rResult = false;
            try
            {
                DataRow dr = ARow;
                // Each text column maps DBNull to an empty string. DBNull.ToString also yields an
                // empty string, so the result matches a plain ToString, as in the m_shortcut_sort
                // line below.
                m_Brand_ID = Convert.IsDBNull(dr["m_brand_id"]) ? string.Empty : dr["m_brand_id"].ToString();
                m_Index = ExConvert.ToInt32(dr["m_index"]);
                m_Catalog_ID = Convert.IsDBNull(dr["m_catalog_id"]) ? string.Empty : dr["m_catalog_id"].ToString();
                m_Code = Convert.IsDBNull(dr["m_code"]) ? string.Empty : dr["m_code"].ToString();
                m_Name = Convert.IsDBNull(dr["m_name"]) ? string.Empty : dr["m_name"].ToString();
                m_CatalogPath = Convert.IsDBNull(dr["m_catalog_path"]) ? string.Empty : dr["m_catalog_path"].ToString();
                m_Remark = Convert.IsDBNull(dr["m_remark"]) ? string.Empty : dr["m_remark"].ToString();
                m_Key = Convert.IsDBNull(dr["m_key"]) ? string.Empty : dr["m_key"].ToString();
                // bool.Parse accepts only text such as True or False (any case, surrounding spaces
                // allowed). Numeric text such as 1 throws, and the catch turns that into a false
                // result with the earlier fields already set.
                m_IsShortcut = Convert.IsDBNull(dr["m_isshortcut"]) ? false : bool.Parse(dr["m_isshortcut"].ToString());
                // A null column still becomes an empty string here, because ToString on DBNull
                // returns one.
                m_ShorcutSort = dr["m_shortcut_sort"].ToString();
                m_Visible = ExConvert.ToBoolean(dr["m_visible"]);
                // The four layout columns are optional, and each is read only when the table
                // defines it. A row lacking them keeps the field defaults 0 and false, or the
                // values of an earlier load when the same instance is reused.
                if (ARow.Table.Columns.Contains("m_from_ground"))
                    m_from_ground = ExConvert.ToDouble(dr["m_from_ground"]);
                if(ARow.Table.Columns.Contains("m_is_top_to_ground"))
                    m_IsTopToGround = ExConvert.ToBoolean (dr["m_is_top_to_ground"]);
                if(ARow.Table.Columns.Contains("m_has_desktop"))
                    m_HasDesktop = ExConvert.ToBoolean(dr["m_has_desktop"]);
                if (ARow.Table.Columns.Contains("m_has_plinth"))
                    m_HasPlinth = ExConvert.ToBoolean(dr["m_has_plinth"]);
                // Reached only when every required column exists and converts.
                rResult = true;
            }
            catch (Exception ex)
            {
                rResult = false;
                // Only the exception message reaches the error manager; the false return value
                // tells the caller the load failed.
                m_ErrorManager.RaiseException(ex.Message);
            }
            return rResult;
        }
    }
}
