/*
 * Wraps one account-brand record held in the base class's Row. Each property reads its own column
 * and writes the value straight back, so the object and the row never drift apart. RowToObject
 * fills Row from another DataRow column by column, which is how a loaded record becomes an object.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    public class CAccountBrandDefine : CBaseControllerEx
    {
        #region 属性

        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        public Int64 UserBrandID
        {
            get { return ExConvert.ToInt64(Row["m_account_brand_id"]); }
            set { Row["m_account_brand_id"] = value; }
        }

        public string AccountCode
        {
            // A DBNull in the column reads back as an empty string, because DBNull.ToString
            // returns one.
            get { return (Row["m_account_code"]).ToString(); }
            set { Row["m_account_code"] = value; }
        }

        public string BrandID
        {
            get { return (Row["m_brand_id"]).ToString(); }
            set { Row["m_brand_id"] = value; }
        }

        public string BrandName
        {
            get { return (Row["m_brand_name"]).ToString(); }
            set { Row["m_brand_name"] = value; }
        }

        public bool IsLocalCalculate
        {
            // The setter stores a bool. The getter goes through ExConvert.ToBoolean, so a value
            // copied in by RowToObject from another table is converted on read.
            get { return ExConvert.ToBoolean(Row["m_is_calculatebylocal"]); }
            set { Row["m_is_calculatebylocal"] = value; }
        }

        public bool IsDisplayDetail
        {
            get { return ExConvert.ToBoolean(Row["m_display_detail"]); }
            set { Row["m_display_detail"] = value; }
        }

        public bool IsDebug
        {
            get { return ExConvert.ToBoolean(Row["m_is_debug"]); }
            set { Row["m_is_debug"] = value; }
        }
		#endregion

		public CAccountBrandDefine()
        {
        }

		public CAccountBrandDefine(ISysConfigRole ASysConfigRole)
			: base(ASysConfigRole)
		{}

		/// <summary>
		/// Copies seven columns. m_sn and m_brand_name are not among them, so those keep whatever
		/// Row already held.
		/// </summary>
		public override void RowToObject(DataRow ARow)
		{
			Row["m_rid"] = ARow["m_rid"];
			Row["m_account_brand_id"] = ARow["m_account_brand_id"];
			Row["m_account_code"] = ARow["m_account_code"];
			Row["m_brand_id"] = ARow["m_brand_id"];
			Row["m_is_calculatebylocal"] = ARow["m_is_calculatebylocal"];
			Row["m_display_detail"] = ARow["m_display_detail"];
			Row["m_is_debug"] = ARow["m_is_debug"];
		}
    }
}
