/*
 * Keeps a cache of account-activated brand rows and a lazily fetched list of all brands, both fed
 * by a CClientAccountBrandService. Create and CreateCtrlItem add items with fresh RID and SN
 * values; GetBrandName, GetBrandDataRow and Create read the brand list. GetActivateBrandList reads
 * the cache first and asks the service only when no cached item matches. Refresh, and a non-null
 * GetRemoteBrandList result, drop the brand list so the next read queries again. The parameterless
 * constructor leaves m_Svc null, so any call that reaches the service needs the other constructor.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 账户激活厂牌管理器；也提供系统中的厂牌清单
    /// </summary>
    public class CAccountBrandManager : CBaseManagerTemplateEx<CAccountBrandDefine>
    {
        /// <summary>
        /// Serves the brand list, the activated brands and the remote-server calls.
        /// </summary>
        private CClientAccountBrandService m_Svc;
        /// <summary>
        /// 厂牌清单，第一次使用时从服务获取
        /// </summary>
        private ExDataTable m_BrandTable;

        public CAccountBrandManager()
        {
        }

        public CAccountBrandManager(ISysConfigRole ASysConfigRole, CClientAccountBrandService ASvc)
            : base(TUserActivateBrandTable.TableName, ASysConfigRole)
        {
            m_Svc = ASvc;
        }

        /// <summary>
        /// 账户激活厂牌表结构，厂牌ID为主键
        /// </summary>
        public static ExDataTable ConstructUserBrandTable()
        {
            ExDataTable loRet = new ExDataTable();
            loRet.Columns.Add("m_rid", typeof(Int64));
            loRet.Columns.Add("m_sn", typeof(Int64));
            loRet.Columns.Add("m_account_brand_id", typeof(int));
            loRet.Columns.Add("m_account_code", typeof(string));
            loRet.Columns.Add("m_brand_id", typeof(string));
            loRet.Columns.Add("m_is_calculatebylocal", typeof(bool));
            loRet.Columns.Add("m_is_debug", typeof(bool));
            loRet.Columns.Add("m_display_detail", typeof(bool));
            loRet.Columns.Add("m_brand_name", typeof(string));
            loRet.Columns.Add("m_is_activate", typeof(bool));
            // Keyed by brand ID, so each brand appears at most once; adding a second row with the
            // same m_brand_id throws a ConstraintException.
            loRet.PrimaryKey = new DataColumn[1] { loRet.Columns["m_brand_id"] };
            return loRet;
        }

        protected override void CreateSchema()
        {
            // Rows are dropped before the columns, so the schema is rebuilt on an empty table.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            // Only column names and types are copied from ConstructUserBrandTable; its key is not
            // copied.
            foreach (DataColumn column in ConstructUserBrandTable().Columns)
            {
                m_DataTable.Columns.Add(column.ColumnName, column.DataType);
            }
            // The cache is keyed by m_rid, not m_brand_id, so one brand can appear once for each
            // account, unlike in the brand list.
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }

        /// <summary>
        /// An item with a row of this table, as FillObject fills the activated brands a query reads
        /// </summary>
        protected override CAccountBrandDefine CreateCtrlItem()
        {
            CAccountBrandDefine obj = new CAccountBrandDefine(m_SysConfigRole);
            NewItem(obj);
            // RID and SN are set before AddItem, so the item already has its keys when it enters
            // the collection.
            obj.RID = GetNewID("m_rid");
            obj.SN = GetNewID("m_sn");
            AddItem(obj);
            return obj;
        }

        public CAccountBrandDefine Create(string AAccountCode, string ABrandID)
        {
            CAccountBrandDefine obj = new CAccountBrandDefine(m_SysConfigRole);
            NewItem(obj);
            obj.RID = GetNewID("m_rid");
            obj.SN = GetNewID("m_sn");
            obj.AccountCode = AAccountCode;
            obj.BrandID = ABrandID;
            // The name comes from GetBrandList, so the first Create may query the service; a brand
            // ID that is not in the list gets an empty name.
            obj.BrandName = GetBrandName(ABrandID);
            AddItem(obj);
            return obj;
        }

        /// <summary>
        /// 系统中的厂牌清单；没有服务或服务无数据时为空表
        /// </summary>
        public ExDataTable GetBrandList()
        {
            if (m_BrandTable == null)
            {
                m_BrandTable = m_Svc.QueryBrandList();
                // A null reply leaves m_BrandTable null, so every later call asks the service
                // again; meanwhile callers get a fresh empty table with its key removed.
                if (m_BrandTable == null)
                {
                    ExDataTable empty = ConstructUserBrandTable();
                    empty.PrimaryKey = null;
                    return empty;
                }
            }
            return m_BrandTable;
        }

        public string GetBrandName(string ABrandID)
        {
            // Linear scan using CCommonOperation.StringEquals, where the first match wins. For
            // example, with brand rows A and B, asking for B returns B's m_brand_name; a brand ID
            // with no match returns string.Empty.
            foreach (DataRow row in GetBrandList().Rows)
            {
                if (CCommonOperation.StringEquals(row["m_brand_id"].ToString(), ABrandID))
                {
                    return row["m_brand_name"].ToString();
                }
            }
            return string.Empty;
        }

        public DataRow GetBrandDataRow(int AIndex)
        {
            DataTable table = GetBrandList();
            // Out-of-range indexes give null instead of throwing; for example, with 3 brands,
            // index 3 or -1 returns null.
            return (AIndex >= 0 && AIndex < table.Rows.Count) ? table.Rows[AIndex] : null;
        }

        /// <summary>
        /// 账户已激活的厂牌：先找缓存，缓存中没有时查询服务
        /// </summary>
        public void GetActivateBrandList(string AAccountCode, ref CAccountBrandList AList)
        {
            // AList must not be null. It is appended to, not cleared, and the Contains check keeps
            // the same item from being added twice.
            foreach (CAccountBrandDefine item in this)
            {
                if (CCommonOperation.StringEquals(item.AccountCode, AAccountCode) && !AList.Contains(item))
                {
                    AList.Add(item);
                }
            }
            // QueryActivateBrand goes through the query service that QueryBrandList found, so it
            // is asked only once the brand list came from that service.
            if (AList.Count == 0 && GetBrandList() == m_BrandTable)
            {
                // When the service gave no brand list, GetBrandList returns a fresh empty table
                // that is not the null m_BrandTable, so this fallback is skipped.
                FillData(m_Svc.QueryActivateBrand(AAccountCode), AList);
            }
        }

        public bool TestServer(CRemoteServerInfo AServerInfo)
        {
            return m_Svc.TestRemoteServer(AServerInfo);
        }

        /// <summary>
        /// 从远程服务器获取厂牌清单并保存到本地；之后的厂牌清单重新查询
        /// </summary>
        public ExDataTable GetRemoteBrandList(CRemoteServerInfo AServerInfo)
        {
            ExDataTable result = m_Svc.QueryRemoteBrandList(AServerInfo);
            // Only a non-null result drops the cached list; a null result leaves the old list in
            // place.
            if (result != null)
            {
                m_BrandTable = null;
            }
            return result;
        }

        protected override void UpdateID(CAccountBrandDefine AObject, DataRow ARow)
        {
            // The new RID is read from m_NewRID and the account code from m_ParentID of the
            // returned row, then AcceptChanges marks the item unchanged.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.AccountCode = ARow["m_ParentID"].ToString();
            AcceptChanges(AObject);
        }

        public override void Refresh()
        {
            // Clearing the list before base.Refresh means the next GetBrandList queries the
            // service again.
            m_BrandTable = null;
            base.Refresh();
        }
    }
}
