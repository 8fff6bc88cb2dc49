/*
 * Keeps a user's app-product records in a local table with literal column names. When no local
 * rows match, it loads them from CUserAppProductCS, which is created lazily. The app-product and
 * user query services are given through setters and passed into each new CUserAppProduct, so they
 * need setting before items are created. Lookups build DataTable filter strings in which
 * EscapeFilterValue doubles single quotes. A three-way lookup falls back to the per-user query and
 * then searches by AppID.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using Albelia.Common;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace TalbeRex
{
    /// <summary>
    /// 产品用户的信息管理
    /// </summary>
    public class CUserAppProductManager : CBaseManagerTemplateEx<CUserAppProduct>
    {
        private CUserAppProductCS m_Svc = null;
        /// <summary>
        /// Both query services stay null until their setter is called. CreateCtrlItem passes
        /// whatever is set at that moment.
        /// </summary>
        private IQueryAppProductSvc m_QueryAppProductSvc = null;
        private IQueryUserSvc m_QueryUserSvc = null;

        public CUserAppProductManager()
        { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CUserAppProductManager(ISysConfigRole ASysConfigRole)
            : base("T_UserAppProduct", ASysConfigRole)
        {
        }

        public void SetAppProductQuerySvc(IQueryAppProductSvc AQueryAppProductSvc)
        {
            m_QueryAppProductSvc = AQueryAppProductSvc;
        }

        public void SetUserQuerySvc(IQueryUserSvc AQueryUserSvc)
        {
            m_QueryUserSvc = AQueryUserSvc;
        }

        private CUserAppProductCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new CUserAppProductCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        /// <summary>
        /// Doubling single quotes keeps a value inside the quoted literal of a DataTable filter, so
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeFilterValue(string AValue)
        {
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new quaveTia.Common.Data.ExDataTable();
            }

            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            m_DataTable.Columns.Add("m_organ_code", typeof(string));
            m_DataTable.Columns.Add("m_user_app_id", typeof(string));
            m_DataTable.Columns.Add("m_user_id", typeof(string));
            m_DataTable.Columns.Add("m_app_id", typeof(string));
            m_DataTable.Columns.Add("m_activate_brand", typeof(byte[]));
            // m_rid is the primary key, so each row needs a unique RID, which CreateCtrlItem gets
            // from GetNewID.
            SetPrimaryKey(m_DataTable, new string[] { "m_rid" });
        }

        protected override CUserAppProduct CreateCtrlItem()
        {
            // No user-app ID is assigned at creation. UserAppID is set later by UpdateID from the
            // server's m_ID.
            CUserAppProduct AObject = new CUserAppProduct(m_QueryAppProductSvc, m_QueryUserSvc);
            NewItem(AObject);
            AObject.RID = GetNewID("m_rid");
            AObject.SN = GetSn("m_sn");
            AddItem(AObject);
            return AObject;
        }
        public CUserAppProduct CreateUserAppProduct()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// From a server row, m_ID becomes UserAppID, m_NewRID becomes RID and m_user_id becomes
        /// UserID. The object's changes are then accepted.
        /// </summary>
        protected override void UpdateID(CUserAppProduct AObject, DataRow ARow)
        {
            AObject.UserAppID = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64((ARow["m_NewRID"]));
            AObject.UserID = ARow["m_user_id"].ToString();
            base.AcceptChanges(AObject);
        }

        public void QueryUserAppProduct(string AOrganCode, string AUserID, ref CUserAppProductList AList)
        {
            if (AList == null)
            {
                AList = new CUserAppProductList();
            }
            else
            {
                AList.Clear();
            }
            // A null or empty user ID returns the cleared list without a local or remote query.
            if (string.IsNullOrEmpty(AUserID))
            {
                return;
            }
            CUserAppProduct tmpObject = null;
            string tmpWhere = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_organ_code", EscapeFilterValue(AOrganCode), "m_user_id", EscapeFilterValue(AUserID));
            DataRow[] tmpRows = m_DataTable.Select(tmpWhere, "", DataViewRowState.CurrentRows);
            // The remote service is asked only when no local row matches, and its table is passed
            // to FillData as returned.
            if (tmpRows.Length == 0)
            {
                CUserAppProductCS tmpService = FindService();
                if (tmpService != null)
                {
                    ExDataTable tmpTable = tmpService.Select(AOrganCode, AUserID);
                    base.FillData(tmpTable, AList);
                }
            }
            else
            {
                foreach (DataRow tmpRow in tmpRows)
                {
                    tmpObject = base.GetObject(tmpRow);
                    AList.Add(tmpObject);
                }
            }
        }

        /// <summary>
        /// Tries an exact match on organ, user and app in the local table first and takes the first
        /// matching row. If none matches, it loads the user's products and picks one by AppID. For
        /// example, take user U1 with local rows for apps A and B and a request for app C. The
        /// three-way filter finds nothing, QueryUserAppProduct finds the two local rows so no
        /// remote call is made, and FindObject returns null.
        /// </summary>
        public CUserAppProduct FindUserAppProduct(string AOrganCode, string AUserID, string AppID)
        {
            CUserAppProduct tmpResult = null;
            string tmpWhere = string.Format("({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}')", "m_organ_code", EscapeFilterValue(AOrganCode), "m_user_id", EscapeFilterValue(AUserID), "m_app_id", EscapeFilterValue(AppID));
            DataRow[] tmpRows = m_DataTable.Select(tmpWhere, "", DataViewRowState.CurrentRows);
            if (tmpRows.Length > 0)
            {
                tmpResult = base.GetObject(tmpRows[0]);
            }
            else
            {
                CUserAppProductList tmpList = new CUserAppProductList();
                QueryUserAppProduct(AOrganCode, AUserID, ref tmpList);
                if (tmpList != null)
                {
                    tmpResult = tmpList.FindObject(AppID);
                }
            }
            return tmpResult;
        }
    }
}
