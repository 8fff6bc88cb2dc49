/*
 * Serves color sort trees, color lists and color price grades for one brand, choosing each time
 * between remote services and a local database. Each public method checks the local user kind.
 * Shared users go through lazily found remote services, whose sys data is passed by ref and handed
 * to TransactSysData in a finally block. Other users open an Access or SQL data access chosen from
 * GetBrandDBInfo. Private brands use the platform default database, and other brands use an Access
 * file at the brand path. Local color lists get price grades merged from a table cached once in
 * m_ColorGradeTable. Results come back as serialized table bytes, or null when nothing is found.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using System;
    using System.Data;

    using System.Linq;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Common.Interfaces;

    public class CColorService : CBasePriceManager
    {
        /// <summary>
        /// Cached service references, null until the first matching Find call. If the factory is
        /// missing they stay null, and callers return null or false.
        /// </summary>
        private IColorSortQueryService m_SortQuerySvc;
        private IColorPriceService m_ManagerSvc;
        private IColorPriceQueryService m_QuerySvc;
        private IBizColorPriceQueryService m_BizQuerySvc;
        private IBrandInfoManager m_BrandInfoManager;
        private IPartPlatform m_PartPlatform;

        /// <summary>
        /// Filled on the first GetLocalColorPriceGrade call and not reassigned afterwards in this
        /// class, so grades saved later through BatchSaveToDB do not appear in it.
        /// </summary>
        private ExDataTable m_ColorGradeTable;

        /// <summary>
        /// These types select the sys-data slot used by GetSysData and TransactSysData for each
        /// service.
        /// </summary>
        private Type SortQuerySvcType
        {
            get
            {
                return typeof(IColorSortQueryService);
            }
        }

        private Type ManagerSvcType
        {
            get
            {
                return typeof(IColorPriceService);
            }
        }

        private Type QuerySvcType
        {
            get
            {
                return typeof(IColorPriceQueryService);
            }
        }

        private CColorService()
        : base()
        {
        }

        public CColorService(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID,  IPartPlatform APartPlatform)
        : base(ASysConfigRole, ABrandID, null)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_PartPlatform = APartPlatform;
        }

        /// <summary>
        /// 查找操作服务接口
        /// </summary>
        /// <returns></returns>
        private IColorSortQueryService FindSortQuerySvc()
        {
            if (m_SortQuerySvc == null)
            {
                var vServiceFactory = GetServiceFactory();
                if (vServiceFactory != null)
                {
                    // The lookup runs only while the field is null, so one factory hit serves
                    // every later call.
                    m_SortQuerySvc = vServiceFactory.FindColorSortQueryService();
                }
            }

            return m_SortQuerySvc;
        }

        /// <summary>
        /// 查找操作服务接口
        /// </summary>
        /// <returns></returns>
        private IColorPriceService FindColorPriceService()
        {
            if (m_ManagerSvc == null)
            {
                var vServiceFactory = GetServiceFactory();
                if (vServiceFactory != null)
                {
                    m_ManagerSvc = vServiceFactory.FindColorPriceService();
                }
            }

            return m_ManagerSvc;
        }

        /// <summary>
        /// 查找操作服务接口
        /// </summary>
        /// <returns></returns>
        private IColorPriceQueryService FindColorPriceQueryService()
        {
            if (m_QuerySvc == null)
            {
                var vServiceFactory = GetServiceFactory();
                if (vServiceFactory != null)
                {
                    m_QuerySvc = vServiceFactory.FindColorPriceQueryService();
                }
            }

            return m_QuerySvc;
        }

        /// <summary>
        /// 查找操作服务接口
        /// </summary>
        /// <returns></returns>
        private IBizColorPriceQueryService FindBizColorPriceQueryService()
        {
            if (m_BizQuerySvc == null)
            {
                // Found by type through GetServiceObject, not through the service factory like the
                // other three services.
                m_BizQuerySvc = GetServiceObject(typeof(IBizColorPriceQueryService)) as IBizColorPriceQueryService;
            }

            return m_BizQuerySvc;
        }

        /// <summary>
        /// 加载颜色树
        /// </summary>
        /// <returns></returns>
        public byte[] LoadColorSort()
        {
            byte[] vBuff = null;

            var vUserInfo = FindLocalUserInfo();
            // Only Shared users go to the server. A null user info or any other kind reads the
            // local database.
            if (vUserInfo != null && vUserInfo.LocalUserKind == ELocalUserKind.Shared)
            {
                vBuff = LoadColorSortFromServer();
            }
            else
            {
                vBuff = this.LoadColorSortFromDB();
            }
            return vBuff;
        }

        /// <summary>
        /// 从本地数据库加载颜色树
        /// </summary>
        /// <returns></returns>
        private byte[] LoadColorSortFromDB()
        {
            var vAppDBConfig = GetBrandDBInfo();
            IDataAccess DataSvc = null;

            // OtherDB opens Access, and any other DBMSID uses SQL data access.
            if (vAppDBConfig.DBMSID == EDatabaseName.OtherDB)
            {
                DataSvc = new AccessDataAccess(vAppDBConfig, m_HelperContainer);
            }
            else
            {
                DataSvc = new SQLDataAccess(vAppDBConfig, m_HelperContainer);
            }

            byte[] vBuff = null;
            // The "?" placeholder text goes through TransactSQLString before use, as in every
            // local query here.
            string vSqlWhere = string.Format("{0} = ?", "m_brand_id");
            CCommonOperation.TransactSQLString(ref vSqlWhere);
            IDataParameter[] paras = null;
            DataSvc.CreateDBParameters(1, out paras);
            paras[0].Value = m_BrandID;

            ExDataTable dt;
            using (DataSvc)
            {
                string fieldNameList = string.Format("{0},{1},{2},{3},{4},{5}", 
                    "m_id", "m_brand_id", "m_parentsort_id",  "m_sort_id", "m_sort_code",  "m_caption");
                // When Select finds no rows, vBuff stays null, so a brand with no sorts yields
                // null rather than an empty table.
                if (DataSvc.Select("T_Model_MaterialColorSort", fieldNameList, vSqlWhere, out dt, paras) > 0)
                {
                    vBuff = dt.Vdata;
                }
            }
            return vBuff;
        }

        /// <summary>
        /// 从服务端加载颜色树
        /// </summary>
        /// <returns></returns>
        private byte[] LoadColorSortFromServer()
        {
            byte[] vBuff = null;

            IColorSortQueryService vSvc = FindSortQuerySvc();
            if (vSvc != null)
            {
                // The sys data goes to the service by ref, and finally hands the possibly updated
                // value back even if Load throws.
                byte[] vSysData = GetSysData(this.SortQuerySvcType);
                try
                {
                    vBuff = vSvc.Load(m_BrandID, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(SortQuerySvcType, vSysData);
                }
            }

            return vBuff;
        }

        /// <summary>
        /// 获取颜色树节点列表
        /// </summary>
        /// <param name="AParentSortID"></param>
        /// <returns></returns>
        public byte[] GetColorSortList( string AParentSortID)
        {
            byte[] vBuff = null;

            var vUserInfo = FindLocalUserInfo();
            if (vUserInfo != null && vUserInfo.LocalUserKind == ELocalUserKind.Shared)
            {
                vBuff = GetColorSortListFromServer(AParentSortID);
            }
            else
            {
                vBuff = this.GetColorSortListFromDB(AParentSortID);
            }
            return vBuff;
        }

        private byte[] GetColorSortListFromDB(string AParentSortID)
        {
            var vBrandDBInfo = GetBrandDBInfo();
            // OtherDB opens Access; any other DBMSID uses the SQL data access.
            IDataAccess DataSvc = vBrandDBInfo.DBMSID == EDatabaseName.OtherDB ? (IDataAccess)new AccessDataAccess(vBrandDBInfo, m_HelperContainer) : new SQLDataAccess(vBrandDBInfo, m_HelperContainer);

            byte[] vBuff = null;

            // m_children_count counts each node's direct children through a correlated subquery,
            // so callers can tell leaves (0) from branches without another query. Siblings come
            // back in m_minorIndex order.
            string vSqlText = "select *,(select count(1)  from T_Model_MaterialColorSort as t2 where t2.m_parentsort_id = t1.m_sort_id) as m_children_count from T_Model_MaterialColorSort as t1 where (t1.m_brand_id = ?)  and (t1.m_parentsort_id = ?) order by t1.m_minorIndex asc";
            CCommonOperation.TransactSQLString(ref vSqlText);
            IDataParameter[] paras = null;
            DataSvc.CreateDBParameters(2, out paras);
            paras[0].Value = m_BrandID;
            paras[1].Value = AParentSortID;

            ExDataTable vData = new ExDataTable();
            using (DataSvc)
            {
                long retval = DataSvc.GetDataTable(vSqlText, ref vData, paras);
                if (retval > 0)
                {
                    vBuff = vData.Vdata;
                }
            }

            return vBuff;
        }

        /// <summary>
        /// 从服务端获取颜色树节点列表
        /// </summary>
        /// <param name="AParentSortID"></param>
        /// <returns></returns>
        private byte[] GetColorSortListFromServer(string AParentSortID)
        {
            byte[] vBuff = null;

            IColorSortQueryService vSvc = FindSortQuerySvc();
            if (vSvc != null)
            {
                byte[] vSysData = GetSysData(this.SortQuerySvcType);
                try
                {
                    vBuff = vSvc.GetList(m_BrandID, AParentSortID, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(SortQuerySvcType, vSysData);
                }
            }

            return vBuff;
        }

        /// <summary>
        /// 批量保存颜色价格等级信息
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool BatchSave(byte[] AData)
        {
            bool vResult = false;

            var vUserInfo = FindLocalUserInfo();
            if (vUserInfo != null && vUserInfo.LocalUserKind == ELocalUserKind.Shared)
            {
                vResult = BatchSaveToServer(AData);
            }
            else
            {
                vResult = BatchSaveToDB(AData);
            }
            return vResult;
        }

        private bool BatchSaveToDB(byte[] AData)
        {
            bool vResult = false;

            // If the parameter check fails, this returns false without touching any database.
            if (new object[1] {AData}.CheckMethodParameters())
            {
                // Writes go through the data service configured for IColorPriceService, not the
                // brand database from GetBrandDBInfo.
                var vDataSvcCfg = m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig(m_SysConfigRole, typeof(IColorPriceService));
                var DataSvc = GetDataSvc(m_SysConfigRole, vDataSvcCfg, ref m_ErrorObj);

                var vTable = ExDataTable.SetData(AData);
                IDataParameter[] vParms = null;
                IDataParameter[] vQueryParms = null;
                DataSvc.CreateDBParameters(1, out vParms);
                DataSvc.CreateDBParameters(1, out vQueryParms);

                foreach (DataRow row in vTable.Rows)
                {
                    // For each row, an existing color id is updated and a new one inserted. The
                    // loop stops at the first failure, and earlier rows stay written. The result
                    // is the last processed row's outcome, and an empty table returns false.
                    // Example: A exists and B is new, so A is updated; if B's insert then fails,
                    // the method returns false with A already changed.
                    string vSelAppSql = string.Format("select count(1) as m_count from {0} where {1} = ?", "T_Model_MaterialColor", "m_materialcolor_id");
                    vQueryParms[0].Value = row["m_materialcolor_id"];
                    DataTable vAppTable = null;
                    // If the count query returns nothing, the row is skipped and vResult keeps its
                    // previous value.
                    if (DataSvc.GetDataTable(vSelAppSql, ref vAppTable, vQueryParms) > 0)
                    {
                        int vCount = ExConvert.ToInt32(vAppTable.Rows[0]["m_count"]);
                        if (vCount > 0)
                        {
                            // 存在的更新
                            vResult = SaveToDB(DataSvc, row);
                        }
                        else
                        {
                            // 不存在添加
                            vResult = AddToDB(DataSvc, row);
                        }

                        if (!vResult) break;
                    }
                }

            }

            return vResult;
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="DataSvc"></param>
        /// <param name="ARow"></param>
        /// <returns></returns>
        private bool SaveToDB(IDataAccess DataSvc, DataRow ARow)
        {
            bool vResult = false;

            // Only m_pricegrade is written. vParms holds the set value, and vParms2 holds the
            // color id for the where clause.
            string vSqlWhere = string.Format("{0} = ?", "m_materialcolor_id");
            IDataParameter[] vParms = null;
            IDataParameter[] vParms2 = null;
            DataSvc.CreateDBParameters(1, out vParms);
            DataSvc.CreateDBParameters(1, out vParms2);

            var vParm = vParms[0];
            int vPriceGrade = ExConvert.ToInt32(ARow["m_pricegrade"]);
            vParm = vParms[0];
            vParm.ParameterName = "m_pricegrade";
            vParm.DbType = DbType.Int32;
            vParm.Value = vPriceGrade;

            vParms2[0].Value = ARow["m_materialcolor_id"];
            vResult = DataSvc.Update("T_Model_MaterialColor", vSqlWhere, vParms, vParms2) > 0;

            return vResult;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="DataSvc"></param>
        /// <param name="ARow"></param>
        /// <returns></returns>
        private bool AddToDB(IDataAccess DataSvc, DataRow ARow)
        {
            bool vResult = false;

            IDataParameter[] vParms = null;
            // Inserts the three columns brand id, color id and grade.
            DataSvc.CreateDBParameters(3, out vParms);
            var vParm = vParms[0];
            vParm.ParameterName = "m_brand_id";
            vParm.DbType = DbType.String;
            vParm.Value = ARow["m_brand_id"];

            vParm = vParms[1];
            vParm.ParameterName = "m_materialcolor_id";
            vParm.DbType = DbType.String;
            vParm.Value = ARow["m_materialcolor_id"];

            vParm = vParms[2];
            vParm.ParameterName = "m_pricegrade";
            vParm.DbType = DbType.Int32;
            vParm.Value = ARow["m_pricegrade"];
            vResult = DataSvc.Insert("T_Model_MaterialColor", vParms) > 0;

            return vResult;
        }

        /// <summary>
        /// 从服务端批量保存颜色价格等级信息
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        private bool BatchSaveToServer(byte[] AData)
        {
            bool result = false;
            var vSvc = FindColorPriceService();
            if (vSvc != null)
            {
                // The price service's own sys-data slot is read, then handed back in finally.
                byte[] vSysData = GetSysData(this.ManagerSvcType);
                try
                {
                    result = m_ManagerSvc.BatchSave(AData, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(ManagerSvcType, vSysData);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取颜色列表
        /// </summary>
        /// <param name="ASortID"></param>
        /// <returns></returns>
        public byte[] GetList(string ASortID)
        {
            byte[] vBuff = null;

            var vUserInfo = FindLocalUserInfo();
            if (vUserInfo != null && vUserInfo.LocalUserKind == ELocalUserKind.Shared)
            {
                vBuff = GetListFromServer(ASortID);
            }
            else
            {
                vBuff = this.GetListFromDB(ASortID);
            }
            return vBuff;
        }

        /// <summary>
        /// 加载品牌的全部颜色
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public byte[] Load(string ABrandID)
        {
            byte[] vBuff = null;

            var vUserInfo = FindLocalUserInfo();
            if (vUserInfo != null && vUserInfo.LocalUserKind == ELocalUserKind.Shared)
            {
                vBuff = LoadColorListFromServer(ABrandID);
            }
            else
            {
                vBuff = this.LoadColorFromDB(ABrandID);
            }
            return vBuff;
        }

        private void SetBizPriceGrade(string ASortID, ref ExDataTable ATable)
        {
            var vBizTableBuff = GetListFromBizServer(ASortID);
            if (vBizTableBuff != null)
            {
                ExDataTable vBizTable = ExDataTable.SetData(vBizTableBuff);
                if (vBizTable != null && vBizTable.Rows.Count > 0)
                {
                    // Keyed on brand and color id. Lookups use this instance's brand with each
                    // row's color id, and rows without a match keep their current grade.
                    vBizTable.PrimaryKey = new DataColumn[] { vBizTable.Columns["m_brand_id"], vBizTable.Columns["m_materialcolor_id"] };
                    foreach (DataRow row in ATable.Rows)
                    {
                        var vColorID = row["m_materialcolor_id"].ToString();
                        var vRows = vBizTable.Rows.Find(new object[] { m_BrandID, vColorID });
                        if (vRows != null)
                        {
                            row["m_pricegrade"] = vRows["m_pricegrade"];
                        }
                    }

                    // Accepting makes the merged grades part of the row's original values.
                    ATable.AcceptChanges();
                }
            }

        }
        /// <summary>
        /// 获取颜色列表
        /// </summary>
        /// <param name="ASortID"></param>
        /// <returns></returns>
        private byte[] GetListFromDB(string ASortID)
        {
            var vBrandDBInfo = GetBrandDBInfo();
            IDataAccess DataSvc = vBrandDBInfo.DBMSID == EDatabaseName.OtherDB ? (IDataAccess)new AccessDataAccess(vBrandDBInfo, m_HelperContainer) : new SQLDataAccess(vBrandDBInfo, m_HelperContainer);

            byte[] vBuff = null;

            // Narrows the colors to one brand and one sort node.
            string vSqlWhere = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_sort_id");
            CCommonOperation.TransactSQLString(ref vSqlWhere);
            IDataParameter[] vParms = null;
            DataSvc.CreateDBParameters(2, out vParms);
            vParms[0].Value = m_BrandID;
            vParms[1].Value = ASortID;
            ExDataTable vTable;
            using (DataSvc)
            {
                var vFields = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}",
                    "m_id", "m_brand_id", "m_materialcolor_id", "m_sort_id", "m_code", "m_name", "m_previewbitmap", "m_texturebitmap");

                if (DataSvc.Select("T_Model_MaterialColor", vFields, vSqlWhere, out vTable, vParms) > 0)
                {
                    // The grade column is added empty, then filled from the local grade table.
                    // Colors with no grade row keep DBNull.
                    vTable.Columns.Add("m_pricegrade", typeof(int));

                    SetLoacalPriceGrade(ASortID, ref vTable);

                    vBuff = vTable.Vdata;
                }
            }
            return vBuff;
        }

        private byte[] LoadColorFromDB(string ABrandID)
        {
            var vBrandDBInfo = GetBrandDBInfo();
            IDataAccess DataSvc = vBrandDBInfo.DBMSID == EDatabaseName.OtherDB ? (IDataAccess)new AccessDataAccess(vBrandDBInfo, m_HelperContainer) : new SQLDataAccess(vBrandDBInfo, m_HelperContainer);

            byte[] vBuff = null;

            string vSqlWhere = string.Format("({0} = ?)", "m_brand_id");
            CCommonOperation.TransactSQLString(ref vSqlWhere);
            IDataParameter[] vParms = null;
            DataSvc.CreateDBParameters(1, out vParms);
            vParms[0].Value = m_BrandID;
            ExDataTable vTable;
            using (DataSvc)
            {
                var vFields = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}",
                    "m_id", "m_brand_id", "m_materialcolor_id", "m_sort_id", "m_code", "m_name", "m_previewbitmap", "m_texturebitmap");

                if (DataSvc.Select("T_Model_MaterialColor", vFields, vSqlWhere, out vTable, vParms) > 0)
                {
                    // The grade column is added but left empty, so every row returns DBNull in
                    // m_pricegrade.
                    vTable.Columns.Add("m_pricegrade", typeof(int));
                    vBuff = vTable.Vdata;
                }
            }
            return vBuff;
        }

        /// <summary>
        /// 设置本地数据库的颜色价格等级
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="ATable"></param>
        private void SetLoacalPriceGrade(string ASortID, ref ExDataTable ATable)
        {
            var AAppDataTable = GetLocalColorPriceGrade(ASortID);

            // Example: a grade table row (this brand, "c7", 3) sets grade 3 on the list row whose
            // m_materialcolor_id is "c7". A null or empty grade table leaves ATable unchanged.
            if (AAppDataTable != null && AAppDataTable.Rows.Count > 0)
            {
                AAppDataTable.PrimaryKey = new DataColumn[] { AAppDataTable.Columns["m_brand_id"], AAppDataTable.Columns["m_materialcolor_id"] };
                foreach (DataRow row in ATable.Rows)
                {
                    var vColorID = row["m_materialcolor_id"].ToString();
                    var vRows = AAppDataTable.Rows.Find(new object[] { m_BrandID, vColorID });
                    if (vRows != null)
                    {
                        row["m_pricegrade"] = vRows["m_pricegrade"];
                    }
                }

                // Accepting stops the filled grades from showing as row modifications.
                ATable.AcceptChanges();
            }
        }
        private ExDataTable GetLocalColorPriceGrade(string ASortID)
        {
            // Uses an empty where clause and no parameters, so the whole table is loaded once.
            // ASortID does not narrow it.
            if (m_ColorGradeTable == null)
            {
                // 从本地获取
                var vDataSvcCfg = m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig(m_SysConfigRole, typeof(IColorPriceService));
                var DataSvc = GetDataSvc(m_SysConfigRole, vDataSvcCfg, ref m_ErrorObj);

                string vSqlWhere = "";
                IDataParameter[] vParms = null;

                using (DataSvc)
                {
                    string vFields = "*";
                    DataSvc.Select("T_Model_MaterialColor", vFields, vSqlWhere, out m_ColorGradeTable, vParms);
                }
            }

            return m_ColorGradeTable;
        }

        /// <summary>
        /// 从服务端获取颜色列表
        /// </summary>
        /// <param name="ASortID"></param>
        /// <returns></returns>
        private byte[] GetListFromServer(string ASortID)
        {
            byte[] vBuff = null;

            IColorPriceQueryService vSvc = FindColorPriceQueryService();
            if (vSvc != null)
            {
                byte[] vSysData = GetSysData(this.QuerySvcType);
                try
                {
                    // Uses this instance's brand with the given sort id.
                    vBuff = vSvc.GetList(m_BrandID, ASortID, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(QuerySvcType, vSysData);
                }
            }

            return vBuff;
        }
        private byte[] LoadColorListFromServer(string ABrandID)
        {
            byte[] vBuff = null;

            IColorPriceQueryService vSvc = FindColorPriceQueryService();
            if (vSvc != null)
            {
                byte[] vSysData = GetSysData(this.QuerySvcType);
                try
                {
                    // Uses the brand passed in, not m_BrandID.
                    vBuff = vSvc.Load(ABrandID, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(QuerySvcType, vSysData);
                }
            }

            return vBuff;
        }

        /// <summary>
        /// 获取颜色列表
        /// </summary>
        /// <param name="ASortID"></param>
        /// <returns></returns>
        private byte[] GetListFromBizServer(string ASortID)
        {
            byte[] vBuff = null;

            var vSvc = FindBizColorPriceQueryService();
            if (vSvc != null)
            {
                // The business query is called with the QuerySvcType sys-data slot.
                byte[] vSysData = GetSysData(this.QuerySvcType);
                try
                {
                    vBuff = vSvc.GetList(m_BrandID, ASortID, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(QuerySvcType, vSysData);
                }
            }

            return vBuff;
        }

        /// <summary>
        /// 获取颜色数据库信息
        /// </summary>
        /// <returns></returns>
        private CDBInfo GetBrandDBInfo()
        {
            CDBInfo vAppConfig = new CDBInfo();

            // A private brand uses the platform default database. Any other brand gets an Access
            // file at GetBrandPath through the Jet OLE DB provider, with the brand id as DBName
            // and empty credentials.
            if (m_BrandInfoManager.IsPrivateBrand(m_BrandID))
            {
                vAppConfig = ConfigManager.GetPlatformConfig(m_SysConfigRole).GetDefaultDBInfo();
            }
            else
            {
                string vBrandID = m_BrandID;

                var vBrandBasePath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();

                string vBrandPath = GetBrandPath(vBrandID);

                vAppConfig.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                vAppConfig.DBMSID = EDatabaseName.OtherDB;

                vAppConfig.FileName = vBrandPath;
                vAppConfig.DBName = vBrandID;
                vAppConfig.HostName = "127.0.0.1";
                vAppConfig.UserName = "";
                vAppConfig.PassWord = "";
                // The connection string is built last, after every field it may read has been set.
                vAppConfig.ConnectionString = vAppConfig.CreateConnectionString();
            }

            return vAppConfig;
        }
    }
}
