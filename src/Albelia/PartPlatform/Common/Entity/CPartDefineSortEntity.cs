/*
 * Describes one category in a part-definition tree: its brand, its own ID and code, its parent's
 * ID, a caption, a sort index and whether it has child categories. RowToObject copies these from a
 * database row, turning DBNull into an empty string or 0. It reduces the row's child count to the
 * HasChildren flag. Failures during the copy go to the error manager and are signalled by a false
 * return.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 部件类别定义
    /// </summary>
    public class CPartDefineSortEntity
    {
        #region 属性

        /// <summary>
        /// 品牌编号
        /// </summary>
        public string BrandID
        {
            get { return this.m_BrandID; }
            set { this.m_BrandID = value; }
        }
        /// <summary>
        /// 类别父编号
        /// </summary>
        public string ParentID
        {
            get { return this.m_ParentID; }
            set { this.m_ParentID = value; }
        }

        /// <summary>
        /// 排序索引
        /// </summary>
        public int MinorIndex
        {
            get { return this.m_MinorIndex; }
            set { this.m_MinorIndex = value; }
        }

        /// <summary>
        /// 类别编码
        /// </summary>
        public string Code
        {
            get { return this.m_Code; }
            set { this.m_Code = value; }
        }
        /// <summary>
        /// 模板类别编号
        /// </summary>
        public string ID
        {
            get { return this.m_ID; }
            set { this.m_ID = value; }
        }

        /// <summary>
        /// 部件类别名称
        /// </summary>
        public string Caption
        {
            get { return this.m_Caption; }
            set { this.m_Caption = value; }
        }


        /// <summary>
        /// 是否包含子类别
        /// </summary>
        public bool HasChildren
        {
            get { return this.m_HasChildren; }
            set { this.m_HasChildren = value; }
        }

        #endregion

        #region private 字段

        private string m_BrandID = string.Empty;
        private string m_ParentID = string.Empty;
        private string m_Code = string.Empty;
        private string m_ID = string.Empty;
        private string m_Caption = string.Empty;
        /// <summary>
        /// The sort index defaults to 0, which is also what a DBNull m_minorIndex column gives.
        /// </summary>
        private int m_MinorIndex = 0;
        private bool m_HasChildren = false;

        [NonSerialized]
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        #endregion

        #region 构造、初始化
        public CPartDefineSortEntity()
        {
        }
        #endregion


        #region 公共函数
        /// <summary>
        /// Column names differ from property names: m_parentsort_id fills ParentID, m_sort_id fills
        /// ID and m_sort_code fills Code. A missing column, or text that does not parse as an int,
        /// stops the copy partway and leaves the fields set so far updated.
        /// </summary>
        public bool RowToObject(DataRow p_drCurr)
        {
            bool result = false;
            try
            {
                DataRow dr = p_drCurr;
                this.m_BrandID = Convert.IsDBNull(dr["m_brand_id"]) ? string.Empty : dr["m_brand_id"].ToString();
                this.m_ParentID = Convert.IsDBNull(dr["m_parentsort_id"]) ? string.Empty : dr["m_parentsort_id"].ToString();
                this.m_Code = Convert.IsDBNull(dr["m_sort_code"]) ? string.Empty : dr["m_sort_code"].ToString();
                this.m_ID = Convert.IsDBNull(dr["m_sort_id"]) ? string.Empty : dr["m_sort_id"].ToString();
                this.m_Caption = Convert.IsDBNull(dr["m_caption"]) ? string.Empty : dr["m_caption"].ToString();
                // The value is converted through its text form, so a stored 3 becomes 3 and DBNull
                // becomes 0; text such as "3.5" throws FormatException.
                this.m_MinorIndex = Convert.IsDBNull(dr["m_minorIndex"]) ? 0 : int.Parse(dr["m_minorIndex"].ToString());
                // Only the count's sign matters: 2 gives HasChildren true, while 0, a negative
                // number or DBNull gives false. The count itself is not kept.
                int childrenCount = Convert.IsDBNull(dr["m_children_count"]) ? 0 : int.Parse(dr["m_children_count"].ToString());
                if (childrenCount > 0)
                {
                    this.HasChildren = true;
                }
                else
                {
                    this.HasChildren = false;
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                // The exception text goes to the error manager, and callers learn of the failure
                // only from the false result.
                this.m_ErrorManager.RaiseException(ex.Message);
            }

            return result;
        }
        #endregion

    }
}
