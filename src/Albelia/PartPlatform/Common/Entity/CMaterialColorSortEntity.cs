/*
 * Holds one color-scheme catalog node and fills itself from a DataRow. RowToObject reads fixed
 * column names, maps DBNull to an empty string or 0, and reduces the child count to a yes/no flag.
 * It reports success as a bool and routes any exception's message to its own error manager. The
 * brand ID is set only by RowToObject and has no public accessor.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 配色目录实体信息
    /// </summary>
    public class CMaterialColorSortEntity
    {
        /// <summary>
        /// 品牌ID
        /// </summary>
        private string m_BrandID = string.Empty;

        /// <summary>
        /// 父配色目录ID
        /// </summary>
        private string m_ParentSortID = string.Empty;

        /// <summary>
        /// 配色目录ID
        /// </summary>
        private string m_ID = string.Empty;

        /// <summary>
        /// 配色目录编码
        /// </summary>
        private string m_Code = string.Empty;

        /// <summary>
        /// 其他的信息
        /// </summary>
        private string m_Caption = string.Empty;

        /// <summary>
        /// 小排序顺序
        /// </summary>
        private int m_MinorIndex;

        /// <summary>
        /// 是否含有子级
        /// </summary>
        private bool m_HasChildren;

        /// <summary>
        /// 错误管理类
        /// </summary>
        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        /// <summary>
        /// 构造
        /// </summary>
        public CMaterialColorSortEntity()
        {
        }

        /// <summary>
        /// 小排序顺序
        /// </summary>
        public int MinorIndex
        {
            get { return m_MinorIndex; }
            set { m_MinorIndex = value; }
        }

        /// <summary>
        /// 父配色目录ID
        /// </summary>
        public string ParentSortID
        {
            get { return m_ParentSortID; }
            set { m_ParentSortID = value; }
        }

        /// <summary>
        /// 配色目录编码
        /// </summary>
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        /// <summary>
        /// 配色目录ID
        /// </summary>
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 其他的信息
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        /// <summary>
        /// 是否含有子级
        /// </summary>
        public bool HasChildren
        {
            // Not a stored column: RowToObject sets this from m_children_count, true only when
            // that count is above zero, so a negative count also gives false.
            get { return m_HasChildren; }
            set { m_HasChildren = value; }
        }        
        
        /// <summary>
        /// 数据行转对象的方法
        /// </summary>
        /// <param name="p_drCurr">数据行</param>
        /// <returns></returns>
        public bool RowToObject(DataRow p_drCurr)
        {
            bool bResult = false;
            try
            {
                DataRow dr = p_drCurr;
                // Fields are overwritten one by one. If a later column is missing or fails to
                // parse, the earlier fields keep their new values and the later ones keep their
                // old values.
                m_BrandID = Convert.IsDBNull(dr["m_brand_id"]) ? string.Empty : dr["m_brand_id"].ToString();
                m_ParentSortID = Convert.IsDBNull(dr["m_parentsort_id"]) ? string.Empty : dr["m_parentsort_id"].ToString();
                m_ID = Convert.IsDBNull(dr["m_sort_id"]) ? string.Empty : dr["m_sort_id"].ToString();
                m_Code = Convert.IsDBNull(dr["m_sort_code"]) ? string.Empty : dr["m_sort_code"].ToString();
                m_Caption = Convert.IsDBNull(dr["m_caption"]) ? string.Empty : dr["m_caption"].ToString();
                // The value goes through ToString and int.Parse, so a stored "3" gives 3. Text
                // that is not a whole number, such as "2.5", throws and sends control to the catch
                // block.
                m_MinorIndex = Convert.IsDBNull(dr["m_minorIndex"]) ? 0 : int.Parse(dr["m_minorIndex"].ToString());
                int childrenCount = Convert.IsDBNull(dr["m_children_count"]) ? 0 : int.Parse(dr["m_children_count"].ToString());
                // For example, a count of 2 sets HasChildren to true, while 0 or a DBNull (read as
                // 0) sets it to false.
                if (childrenCount > 0)
                {
                    m_HasChildren = true;
                }
                else
                {
                    m_HasChildren = false;
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                // Any exception lands here, including a missing column reported by the DataRow
                // indexer or a null row. The message goes to m_ErrorManager and the result is
                // false.
                bResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }

            return bResult;
        }
    }
}
