/*
 * Represents one stat item as a view over a data row: each property reads or writes a column of
 * Row. The rid column is converted with ExConvert and the text columns with ToString. RowToObject
 * copies a source row into Row through these setters. The stat sort the item belongs to is fixed
 * at construction.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using System.Data;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
	[ClassInterface(ClassInterfaceType.None)]
    public class CStatItem : CBaseControllerEx, IStatItem
	{
        #region 变量

        /// <summary>
        /// Set only by the three-argument constructor and exposed read-only through Sort; the
        /// parameterless constructor leaves it null.
        /// </summary>
        private IStatSort m_Sort;
        #endregion

        #region 属性

        public IStatSort Sort
        {
            get
            {
                return m_Sort;
            }
        }

        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_rid"]);
            }
            set
            {
                Row["m_rid"] = value;
            }
        }

        public string SortID
        {
            get
            {
                // A DBNull value in the column comes back as an empty string through ToString, as
                // do the other text properties.
                return Row["m_statsort_id"].ToString();
            }
            set
            {
                Row["m_statsort_id"] = value;
            }
        }

        public override string ID
        {
            get
            {
                return Row["m_statdetail_id"].ToString();
            }
            set
            {
                Row["m_statdetail_id"] = value;
            }
        }

        public string Name
        {
            get
            {
                return Row["m_name"].ToString();
            }
            set
            {
                Row["m_name"] = value;
            }
        }

        public string Remark
        {
            get
            {
                return Row["m_remark"].ToString();
            }
            set
            {
                Row["m_remark"] = value;
            }
        }

        #endregion

        #region 构造
        public CStatItem()
        {
        }

        public CStatItem(ISysConfigRole ASysConfigRole, string ABrandID, IStatSort ASort)
            : base(ASysConfigRole)
        {
            m_BrandID = ABrandID;
            m_Sort = ASort;
        }
        #endregion

        #region ICtrlStatInfo 成员

        /// <summary>
        /// ARow must contain all five columns, or the DataRow indexer throws. The values are
        /// written into this item's Row through the property setters rather than kept as a
        /// reference to ARow.
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            RID = ExConvert.ToInt64(ARow["m_rid"]);
            SortID = ARow["m_statsort_id"].ToString();
            ID = ARow["m_statdetail_id"].ToString();
            Name = ARow["m_name"].ToString();
            Remark = ARow["m_remark"].ToString();
        }

        #endregion
	}
}
