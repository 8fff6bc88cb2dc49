/*
 * Keeps a client-side cache of customer records in an ExDataTable and serves lookups, fuzzy
 * searches and edits against it. Load pulls the full customer set from CCustomerService once per
 * instance, and every public query calls Load first, so searches normally run on the local table.
 * The lookups by id, code and name share one pattern: a DataTable filter built with quote
 * escaping, then a rule that passes over one excluded customer. Prefix searches go through
 * m_QueryFieldConvertTable, which maps an eCustomerFiled value to a column built by CreateSchema.
 * Add, Remove and Save forward serialized customers to the service, and only Add and Remove change
 * local state afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CCustomerManager : quaveTia.Common.CBaseManagerTemplateEx<CCustomer>,ICustomerManager,IQueryCustomerSvc
    {
        /// <summary>
        /// Service proxy built in the constructor; every server round trip in this class goes
        /// through it.
        /// </summary>
        private CCustomerService m_Svc;
        /// <summary>
        /// Reused list instance returned by Customers; it is cleared and refilled on each call, so
        /// an earlier result changes along with it.
        /// </summary>
        private CCustomerList m_CustomList;
        /// <summary>
        /// Reused result list for BlurQuery, cleared before each fuzzy search.
        /// </summary>
        private CCustomerList m_QueryCustomList;
        /// <summary>
        /// Two-column map from eCustomerFiled names to local column names, filled once by
        /// CreateConvertTable.
        /// </summary>
        private DataTable m_QueryFieldConvertTable = new DataTable();

        //客户在服务端比较少，可以直接加载到客户端

        #region 构造函数
        public CCustomerManager()
        { 

        }

        /// <summary>
        /// Names the base table T_Customer. m_IsLoaded starts false so the first query triggers
        /// Load, and the conversion table is filled here because FindTargetField reads it without
        /// checking.
        /// </summary>
        public CCustomerManager(quaveTia.Common.ISysConfigRole ASysConfigRole, quaveTia.Common.IDataAccess ADataSvc):base("T_Customer", ASysConfigRole)
        { 
            //自管理
            m_DataSvc = null;
            m_Svc = new CCustomerService(m_SysConfigRole, m_DataSvc);
            m_IsLoaded = false;

            CreateConvertTable();
        }
        #endregion

        #region 创建查询匹配时的过滤条件
        /// <summary>
        /// Only code, mobile, Name and phone are mapped, so any other eCustomerFiled makes
        /// FindTargetField return an empty string; the target names must match columns added in
        /// CreateSchema.
        /// </summary>
        private void CreateConvertTable()
        { 
            //创建列映射
            m_QueryFieldConvertTable.Columns.Add(ConvertTable.SourceField, typeof(string));
            m_QueryFieldConvertTable.Columns.Add(ConvertTable.TargetField, typeof(string));

            // Keying on SourceField lets FindTargetField use Rows.Find with the enum name, and
            // adding a second row for the same field would throw a constraint error.
            m_QueryFieldConvertTable.PrimaryKey = new DataColumn[] { m_QueryFieldConvertTable.Columns[ConvertTable.SourceField] };

            DataRow drRow = null;
            drRow = m_QueryFieldConvertTable.NewRow();
            drRow[ConvertTable.SourceField] = eCustomerFiled.code.ToString();
            drRow[ConvertTable.TargetField] = "m_code";
            m_QueryFieldConvertTable.Rows.Add(drRow);

            drRow = m_QueryFieldConvertTable.NewRow();
            drRow[ConvertTable.SourceField] = eCustomerFiled.mobile.ToString();
            drRow[ConvertTable.TargetField] = "m_mobile";
            m_QueryFieldConvertTable.Rows.Add(drRow);

            drRow = m_QueryFieldConvertTable.NewRow();
            drRow[ConvertTable.SourceField] = eCustomerFiled.Name.ToString();
            drRow[ConvertTable.TargetField] = "m_name";
            m_QueryFieldConvertTable.Rows.Add(drRow);

            drRow = m_QueryFieldConvertTable.NewRow();
            drRow[ConvertTable.SourceField] = eCustomerFiled.phone.ToString();
            drRow[ConvertTable.TargetField] = "m_phone";
            m_QueryFieldConvertTable.Rows.Add(drRow);

            m_QueryFieldConvertTable.AcceptChanges();
        }
        #endregion

        #region CBaseManagerEx 实现
        /// <summary>
        /// The column names added here are the ones the filters in this class refer to, such as
        /// m_customer_id, m_code, m_name and the four mapped search columns.
        /// </summary>
        protected override void CreateSchema()
        {
            // An existing table is reused and only gets columns added, so running this twice on
            // the same table would fail on duplicate column names.
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            //初始化架构
             m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            //增加机构ID
            m_DataTable.Columns.Add("m_organ_code", typeof(string));
            m_DataTable.Columns.Add("m_customer_id", typeof(string));
            m_DataTable.Columns.Add("m_code", typeof(string));
            m_DataTable.Columns.Add("m_name", typeof(string));
            m_DataTable.Columns.Add("m_webaddress", typeof(string));
            m_DataTable.Columns.Add("m_email", typeof(string));
            m_DataTable.Columns.Add("m_address", typeof(string));
            m_DataTable.Columns.Add("m_factroyaddress", typeof(string));

            m_DataTable.Columns.Add("m_fax", typeof(string));
            m_DataTable.Columns.Add("m_linkman", typeof(string));
            m_DataTable.Columns.Add("m_mobile", typeof(string));
            m_DataTable.Columns.Add("m_phone", typeof(string));
            m_DataTable.Columns.Add("m_zone", typeof(string));
            m_DataTable.Columns.Add("m_postalcode", typeof(string));
            m_DataTable.Columns.Add("m_unifycode", typeof(string));
            m_DataTable.Columns.Add("m_remark", typeof(string));

            //客户ID作为主键
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_customer_id"] };
        }

        /// <summary>
        /// Creates an in-memory customer with fresh local ids and registers it in the cache.
        /// CustomerID is a temporary value built from the RID, e.g. RID 42 gives "T42"; Add later
        /// replaces both with the values the server returns.
        /// </summary>
        protected override CCustomer CreateCtrlItem()
        {
            CCustomer ls_Item = new CCustomer();

            NewItem(ls_Item);
            ls_Item.RID = GetNewID("m_rid");
            ls_Item.SN = GetNewID("m_sn");
            ls_Item.CustomerID = "T" + ls_Item.RID.ToString();

            // Only an Organ user stamps its own organ code; other users, or no user info, leave
            // OrganCode as NewItem set it.
            IUserInfo ls_UserInfo = FindLocalUserInfo();
            if (ls_UserInfo != null)
            {
                if (ls_UserInfo.LocalUserKind == ELocalUserKind.Organ)
                {
                    //客户机，在本地操作
                    ls_Item.OrganCode = ls_UserInfo.OrganCode;
                }
            }

            AddItem(ls_Item);

            return ls_Item;
        }

        /// <summary>
        /// Runs at most once per instance: m_IsLoaded is set even when the service returns null, so
        /// a failed or empty load is not retried by later queries.
        /// </summary>
        public void Load()
        {
            if (!m_IsLoaded)
            {
                //从服务端查询
                byte[] ldata = m_Svc.Load();

                if (ldata != null)
                {
                    CCustomer ls_Item = null;
                    ExDataTable ldtbData = new ExDataTable();
                    ldtbData.Vdata = ldata;
                    string ls_ID;

                    foreach (DataRow ldrData in ldtbData.Rows)
                    {
                        ls_ID = ldrData["m_customer_id"].ToString();
                        // Rows whose customer id is already cached are skipped, so local items,
                        // including unsaved ones, take precedence over server data.
                        ls_Item = Find((object)ls_ID);

                        if (ls_Item == null)
                        {
                            ls_Item = new CCustomer();
                            NewItem(ls_Item);
                            ls_Item.RowToObject(ldrData);
                            AddItem(ls_Item);
                        }
                    }

                    // Accepting changes marks the loaded rows as unchanged so they are not treated
                    // as pending edits.
                    AcceptChanges();
                }

                m_IsLoaded = true;
            }
        }
        #endregion

        #region ICustomerManager 实现

        /// <summary>
        /// Loads on first use, then rebuilds the shared list from the manager's items in index
        /// order.
        /// </summary>
        public ICustomerList Customers()
        {
            Load();

            if (m_CustomList == null)
            {
                m_CustomList = new CCustomerList(); 
            }

            m_CustomList.Clear();
            for (int i = 0; i < Count; i++)
            {
                m_CustomList.Add(this[i]);
            }

            return m_CustomList;
        }

        /// <summary>
        /// Explicit interface indexer that returns the same item as the base indexer.
        /// </summary>
        CCustomer ICustomerManager.this[int AIndex]
        {
            get
            {
                return base[AIndex];
            }
        }

        /// <summary>
        /// Returns the first customer whose m_customer_id equals ACustomerID, passing over
        /// ACustomer only when it is that first match. For matches [A, B], excluding A gives B,
        /// excluding B gives A, and a single match equal to the excluded customer gives null.
        /// </summary>
        public ICustomer QueryCustomerByID(string ACustomerID, ICustomer ACustomer)
        { 
            CCustomer ls_Result = null;

            Load();

            if (m_IsLoaded)
            {
                //所有客户加载
                List<CCustomer> ls_List = Find(string.Format("{0} = '{1}'", "m_customer_id", EscapeFilterValue(ACustomerID)));
                if ((ls_List != null) && (ls_List.Count > 0))
                {
                    if (ls_List[0].Equals((CCustomer)ACustomer))
                    {
                        if (ls_List.Count > 1)
                        {
                            ls_Result = ls_List[1];
                        }
                    }
                    else
                    {
                        ls_Result = ls_List[0];
                    }
                }  
            }
            else
            { 
                //在本机电找到
                ls_Result = Find((object)ACustomerID);
                // When the cache lacks the id, asks the service, caches only the first returned
                // row and accepts it so it is not a pending change.
                if (ls_Result == null)
                {
                    //需要从服务端查询
                    byte[] ldata = m_Svc.QueryCustomerByID(ACustomerID);
                    if (ldata != null)
                    {
                        ExDataTable ldtbData = new ExDataTable();
                        ldtbData.Vdata = ldata;
                        if (ldtbData.Rows.Count > 0)
                        {
                            DataRow ldrData = ldtbData.Rows[0];
                            ls_Result = new CCustomer();

                            NewItem(ls_Result);
                            ls_Result.RowToObject(ldrData);

                            AddItem(ls_Result);
                            AcceptChanges(ls_Result);
                        }
                    }
                }
            }

            return ls_Result;
        }

        /// <summary>
        /// Like the lookup by id, this calls Load first, so the search runs against the local
        /// table.
        /// </summary>
        public ICustomer QueryCustomerByCode(string ACustomerCode, ICustomer AExceptCustomer)
        {
            CCustomer ls_Result = null;

            Load();

            if (m_IsLoaded)
            {
                //所有客户加载
                List<CCustomer> ls_List = Find(string.Format("{0} = '{1}'", "m_code", EscapeFilterValue(ACustomerCode)));
                if ((ls_List != null) && (ls_List.Count > 0))
                {
                    // Same exclusion rule as the id lookup, so passing the customer being edited
                    // returns another holder of the same code, or null.
                    if (ls_List[0].Equals((CCustomer)AExceptCustomer))
                    {
                        if (ls_List.Count > 1)
                        {
                            ls_Result = ls_List[1];
                        }
                    }
                    else
                    {
                        ls_Result = ls_List[0];
                    }
                }
            }
            else
            {
                //需要从服务端查询
                byte[] ldata = m_Svc.QueryCustomerByCode(ACustomerCode);
                // Only the first row of the service result is used.
                if (ldata != null)
                {
                    ExDataTable ldtbData = new ExDataTable();
                    ldtbData.Vdata = ldata;
                    if (ldtbData.Rows.Count > 0)
                    {
                        DataRow ldrData = ldtbData.Rows[0];
                        ls_Result = new CCustomer();

                        NewItem(ls_Result);
                        ls_Result.RowToObject(ldrData);

                        AddItem(ls_Result);
                        AcceptChanges(ls_Result);
                    }
                }
            }

            return ls_Result;
        }

        /// <summary>
        /// Name lookup with the same escaping, exclusion rule and service path as the code lookup;
        /// matching is exact, not by prefix.
        /// </summary>
        public ICustomer QueryCustomerByName(string ACustomerName, ICustomer AExceptCustomer)
        {
            CCustomer ls_Result = null;

            Load();

            if (m_IsLoaded)
            {
                //所有客户加载
                List<CCustomer> ls_List = Find(string.Format("{0} = '{1}'", "m_name", EscapeFilterValue(ACustomerName)));
                if ((ls_List != null) && (ls_List.Count > 0))
                {
                    if (ls_List[0].Equals((CCustomer)AExceptCustomer))
                    {
                        if (ls_List.Count > 1)
                        {
                            ls_Result = ls_List[1];
                        }
                    }
                    else
                    {
                        ls_Result = ls_List[0];
                    }
                }
            }
            else
            {
                //需要从服务端查询
                byte[] ldata = m_Svc.QueryCustomerByName(ACustomerName);
                if (ldata != null)
                {
                    ExDataTable ldtbData = new ExDataTable();
                    ldtbData.Vdata = ldata;
                    if (ldtbData.Rows.Count > 0)
                    {
                        DataRow ldrData = ldtbData.Rows[0];
                        ls_Result = new CCustomer();

                        NewItem(ls_Result);
                        ls_Result.RowToObject(ldrData);

                        AddItem(ls_Result);
                        AcceptChanges(ls_Result);
                    }
                }
            }

            return ls_Result;

        }

        /// <summary>
        /// Delegates to CreateCtrlItem, so the new customer is already in the local cache before it
        /// is sent to the server.
        /// </summary>
        public ICustomer Create()
        { 
            return CreateCtrlItem();
        }

        /// <summary>
        /// On success, reads the first row of the buffer the service writes back through ref;
        /// m_NewRID and m_ID replace the temporary RID and CustomerID. A false result leaves the
        /// customer unchanged.
        /// </summary>
        public bool Add(ICustomer ACustomer)
        {
            bool lret = false;

            CCustomer ls_Customer = (CCustomer)ACustomer;

            //将customer序列化
            byte[] lvdata = GetObjectData(ls_Customer);

            lret = m_Svc.Add(ref lvdata);
            //从服务端返回时候，保存的rid和customerid结果
            if (lret)
            {
                ExDataTable ldtbData = new ExDataTable();
                ldtbData.Vdata = lvdata;
                if (ldtbData.Rows.Count > 0)
                {
                    DataRow ldrData = ldtbData.Rows[0];
                    ls_Customer.RID = ExConvert.ToInt64(ldrData["m_NewRID"]);
                    ls_Customer.CustomerID = ldrData["m_ID"].ToString();
                }
            }

            return lret;
        }

        /// <summary>
        /// Removes on the server first and drops the local copy only if the server reports success,
        /// so a failed call leaves the cache as it was.
        /// </summary>
        public bool Remove(ICustomer ACustomer)
        {
            bool lret = false;
            
            if (m_Svc.Remove(ACustomer.CustomerID))
            { 
                //从本地中删除
                lret = base.Remove((CCustomer)ACustomer);
            }

            return lret;
        }

        /// <summary>
        /// Sends the serialized customer and returns the service result; local rows are neither
        /// updated nor accepted here.
        /// </summary>
        public bool Save(ICustomer ACustomer)
        {
            bool lret = false;

            CCustomer ls_Customer = (CCustomer)ACustomer;

            //将customer序列化
            byte[] lvdata = GetObjectData(ls_Customer);

            lret = m_Svc.Save(lvdata);

            return lret;
        }

        #endregion

        #region IQueryCustomerSvc 实现



        /// <summary>
        /// Null or empty ids give null; otherwise the id lookup runs with no customer excluded.
        /// </summary>
        public ICustomer QueryCustomerByID(string ACustomerID)
        { 
            if (string.IsNullOrEmpty(ACustomerID))
            {
                return null;
            }
            return QueryCustomerByID(ACustomerID, null); 
        }

        /// <summary>
        /// An empty search value returns the full customer list instead of filtering. Both paths
        /// return list instances owned and reused by this manager.
        /// </summary>
        public ICustomerList BlurQuery(eCustomerFiled ACustomerFiled, string ABlurValue)
        {
            Load();

            if (string.IsNullOrEmpty(ABlurValue))
            {
                return Customers();
            }
 
            if (m_QueryCustomList == null)
            {
                m_QueryCustomList = new CCustomerList();
            }
            else
            {
                m_QueryCustomList.Clear();
            }

            QueryMatchData(ACustomerFiled, ABlurValue, ref m_QueryCustomList);

            return m_QueryCustomList;
        }

        /// <summary>
        /// Builds a prefix filter on the mapped column and sorts ascending by it, e.g. code "A1"
        /// gives m_code like 'A1*'; each matching row becomes a customer through GetObject.
        /// </summary>
        private void QueryMatchData(eCustomerFiled ACustomerFiled, string ABlurValue, ref CCustomerList AList)
        {
            if (AList == null)
            {
                AList = new CCustomerList();
            }
            else
            {
                AList.Clear();
            }

            //查找映射的Field
            string ls_TargetFiled = FindTargetField(ACustomerFiled);
            string lfilter = string.Format("{0} like '{1}*'", ls_TargetFiled, EscapeLikeValue(ABlurValue));
            DataRow[] ldrResult = m_DataTable.Select(lfilter, string.Format("{0} asc", ls_TargetFiled));
            if (ldrResult.Length > 0)
            { 
                foreach (DataRow ldrData in ldrResult)
                {
                    AList.Add(GetObject(ldrData));
                }
            }
        }

        /// <summary>
        /// Looks the column up by enum name; unmapped fields give string.Empty.
        /// </summary>
        private string FindTargetField(eCustomerFiled ACustomerFiled)
        { 
            string ls_Result = string.Empty;

            DataRow ldrRow = m_QueryFieldConvertTable.Rows.Find(ACustomerFiled.ToString());
            if (ldrRow != null)
            {
                ls_Result = ldrRow[ConvertTable.TargetField].ToString();
            }

            return ls_Result;
        }

        //过滤条件中的字符串值转义
        private static string EscapeFilterValue(string AValue)
        {
            if (string.IsNullOrEmpty(AValue))
            {
                return AValue;
            }
            return AValue.Replace("'", "''");
        }

        //模糊匹配中的字符串值转义
        private static string EscapeLikeValue(string AValue)
        {
            if (string.IsNullOrEmpty(AValue))
            {
                return AValue;
            }

            StringBuilder ls_Builder = new StringBuilder();
            foreach (char lch in AValue)
            {
                // Wildcard and bracket characters are wrapped in brackets so a DataTable LIKE
                // matches them literally, e.g. "5%*" becomes "5[%][*]"; quotes are doubled as in
                // EscapeFilterValue.
                if (lch == '[' || lch == ']' || lch == '*' || lch == '%')
                {
                    ls_Builder.Append('[').Append(lch).Append(']');
                }
                else if (lch == '\'')
                {
                    ls_Builder.Append("''");
                }
                else
                {
                    ls_Builder.Append(lch);
                }
            }
            return ls_Builder.ToString();
        }
        #endregion
    }
}
