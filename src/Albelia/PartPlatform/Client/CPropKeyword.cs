/*
 * Row-backed descriptive keyword for a brand: RID, GroupID and Keyword read and write the m_rid,
 * m_group_id and m_keyword columns of the inherited Row.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 描述性关键字
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPropKeyword : CBaseControllerEx, IPropKeyword
    {
        public CPropKeyword()
        {
        }

        public CPropKeyword(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole)
        {
            m_BrandID = ABrandID;
        }

        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        public string GroupID
        {
            get { return Row["m_group_id"].ToString(); }
            set { Row["m_group_id"] = value; }
        }

        public string Keyword
        {
            get { return Row["m_keyword"].ToString(); }
            set { Row["m_keyword"] = value; }
        }

        #region IEAI 成员

        /// <summary>
        /// Copies the three columns from another row through the setters. RID goes through
        /// ExConvert.ToInt64 and the text columns through ToString before landing in this object's
        /// Row.
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            this.RID = ExConvert.ToInt64(ARow["m_rid"]);
            this.GroupID = ARow["m_group_id"].ToString();
            this.Keyword = ARow["m_keyword"].ToString();
        }
        #endregion
    }
}
