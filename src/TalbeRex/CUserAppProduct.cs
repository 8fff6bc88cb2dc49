/*
 * Wraps one user-to-application-product relation row, addressing its columns by literal names. It
 * resolves the user's full name and the product's Chinese and English names through query services
 * and caches each define it finds in a field. It also carries the user's activated brands as a
 * serialized table in a byte array. GetActivateBrand turns those bytes back into a table keyed by
 * brand ID, and when there are no bytes or they yield no table it falls back to an empty table of
 * the expected shape built by ConstructUserBrandTable.
 */
using System;
using quaveTia.Common;
using Albelia.Common;
using quaveTia.Common.Data;
using System.Data;
using Albelia.Common.Client;

namespace TalbeRex
{
    public class CUserAppProduct : CBaseControllerEx
    {
        private CUserDefine m_UserDefine;
        /// <summary>
        /// Shared by AppNameByCN and AppNameByEN, so one successful lookup serves both.
        /// </summary>
        private CAppDefine m_AppDefine;
        private IQueryAppProductSvc m_QueryAppProductSvc;
        private IQueryUserSvc m_QueryUserSvc;

        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode
        {
            // The cell names are written out here, so they must match the columns of the table the
            // row belongs to.
            get { return Row["m_organ_code"].ToString(); }
            set { Row["m_organ_code"] = value; }
        }

        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        /// <summary>
        /// 用户应用编码
        /// </summary>
        public string UserAppID
        {
            get { return Row["m_user_app_id"].ToString(); }
            set { Row["m_user_app_id"] = value; }
        }

        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserID
        {
            get { return Row["m_user_id"].ToString(); }
            set { Row["m_user_id"] = value; }
        }

        /// <summary>
        /// 应用编码
        /// </summary>
        public string AppID
        {
            get { return Row["m_app_id"].ToString(); }
            set { Row["m_app_id"] = value; }
        }

        /// <summary>
        /// 默认品牌
        /// </summary>
        public byte[] ActivateBrand
        {
            // Holds the serialized brand table as raw bytes; GetActivateBrand is the reader that
            // turns it back into a table.
            get { return ExConvert.ToBytes(Row["m_activate_brand"]); }
            set { Row["m_activate_brand"] = value; }
        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserFullname
        {
            get
            {
                // Empty when there is no user service or no user is found; misses are not cached,
                // so every read retries.
                string lsRet = string.Empty;
                if (m_UserDefine != null)
                {
                    lsRet = m_UserDefine.UserFullname;
                }
                else
                {
                    if (m_QueryUserSvc != null)
                    {
                        // The user is looked up by the organisation code and user ID read from the
                        // current row.
                        m_UserDefine = m_QueryUserSvc.QueryUserDefineByID(OrganCode, UserID);
                        if (m_UserDefine != null)
                        {
                            lsRet = m_UserDefine.UserFullname;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 应用中文名称
        /// </summary>
        public string AppNameByCN
        {
            get
            {
                string lsRet = string.Empty;
                if (m_AppDefine != null)
                {
                    lsRet = m_AppDefine.NameCN;
                }
                else
                {
                    if (m_QueryAppProductSvc != null)
                    {
                        // Looked up by AppID alone; a successful lookup also serves AppNameByEN.
                        m_AppDefine = m_QueryAppProductSvc.QueryAppProduct(AppID);
                        if (m_AppDefine != null)
                        {
                            lsRet = m_AppDefine.NameCN;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 应用英文名称
        /// </summary>
        public string AppNameByEN
        {
            get
            {
                string lsRet = string.Empty;
                if (m_AppDefine != null)
                {
                    lsRet = m_AppDefine.NameEN;
                }
                else
                {
                    if (m_QueryAppProductSvc != null)
                    {
                        // Same lookup as AppNameByCN; whichever property is read first fills
                        // m_AppDefine.
                        m_AppDefine = m_QueryAppProductSvc.QueryAppProduct(AppID);
                        if (m_AppDefine != null)
                        {
                            lsRet = m_AppDefine.NameEN;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CUserAppProduct()
            : base()
        { 
        }

        /// <summary>
        /// 构造函数(一般由类CUserManager调用)
        /// </summary>
        public CUserAppProduct(IQueryAppProductSvc AQueryAppProductSvc, 
            IQueryUserSvc AQueryUserSvc)
        {
            // Either service may be null; the matching name properties then return empty strings.
            m_QueryAppProductSvc = AQueryAppProductSvc;
            m_QueryUserSvc = AQueryUserSvc;
        }

        /// <summary>
        /// 获取品牌信息
        /// </summary>
        public ExDataTable GetActivateBrand()
        {
            ExDataTable loRet = null;
            // Only non-null bytes are deserialized; the key is set on
            // TUserAppActivateBrandTable.BrandID so rows can be found by brand.
            if (ActivateBrand != null)
            {
                loRet = ExDataTable.SetData(ActivateBrand);
                if (loRet != null)
                {
                    SetPrimaryKey(loRet, new string[1] { TUserAppActivateBrandTable.BrandID });
                }
            }

            // Covers both the case of no stored bytes and bytes that SetData did not turn into a
            // table, so the caller never gets null.
            if (loRet == null)
            {
                loRet = ConstructUserBrandTable();
            }
            return loRet;
        }

        /// <summary>
        /// Builds an empty table with ten columns: two ids, the account brand id and account code,
        /// the brand id and name, and four boolean flags.
        /// </summary>
        public ExDataTable ConstructUserBrandTable()
        {
            ExDataTable loRet = new ExDataTable();
            loRet.Clear();
            loRet.Columns.Clear();
            loRet.Columns.Add("m_rid", typeof(Int64));
            loRet.Columns.Add("m_sn", typeof(Int64));
            // m_account_brand_id is typed int, unlike the Int64 m_rid and m_sn.
            loRet.Columns.Add("m_account_brand_id", typeof(int));
            loRet.Columns.Add("m_account_code", typeof(string));
            loRet.Columns.Add("m_brand_id", typeof(string));
            loRet.Columns.Add("m_is_calculatebylocal", typeof(bool));
            loRet.Columns.Add("m_is_debug", typeof(bool));
            loRet.Columns.Add("m_display_detail", typeof(bool));
            loRet.Columns.Add("m_brand_name", typeof(string));
            loRet.Columns.Add("m_is_activate", typeof(bool));
            // Keying on m_brand_id lets Rows.Find look up a brand by its ID and rejects a second
            // row with the same brand.
            System.Data.DataColumn[] lPrimaryColumns = new DataColumn[1] { 
                loRet.Columns["m_brand_id"] };
            loRet.PrimaryKey = lPrimaryColumns;
            return loRet;
        }

    }
}
