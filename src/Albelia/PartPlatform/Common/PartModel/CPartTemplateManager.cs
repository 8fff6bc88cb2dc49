/*
 * Keeps a local table of part-template rows for one brand and syncs it with a remote part-template
 * service. Lookups try the local rows first and fall back to the service; rows the service returns
 * are merged into the local table. The service is created on first use by FindService and set up
 * with the user, role and data access captured at construction. Each remote call passes passport
 * and error bytes, and the error object read back is handed to ErrorTransact in a finally block.
 * Database info depends on app type and brand: SaaS apps use configured databases, while other
 * apps use a per-brand Access .mdb file under the part platform path.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.PartModel
{
    #region IModule Model Factory Class
    /// <summary>
    /// Manager for the part templates of one brand; every CPartTemplate it builds gets the
    /// part-define manager and role given here.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartTemplateManager : CBaseManagerTemplateEx<CPartTemplate>, IPartTemplateManager
    {
        /// <summary>
        /// Null until the first remote operation; FindService creates it then and reuses it for
        /// every later call.
        /// </summary>
        private IPartTemplateService m_Svc;
        /// <summary>
        /// Passed into each CPartTemplate and CTempPartTemplate this manager creates.
        /// </summary>
        private IPartDefineManager m_PartDefineManager;

        /// <summary>
        /// Uses "T_Model_PartTemplete" as the name handed to the base manager.
        /// </summary>
        public CPartTemplateManager(IPartDefineManager APartDefineManager, ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : this(APartDefineManager, "T_Model_PartTemplete", ASysConfigRole, ABrandID, ADataSvc) 
        {
        }

        /// <summary>
        /// m_SysConfigRole is not assigned here but is read by the user lookup below, so it must
        /// already be set once the base constructor has run.
        /// </summary>
        public CPartTemplateManager(IPartDefineManager APartDefineManager, string AName, ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(AName, ASysConfigRole) 
        {
            m_DataSvc = ADataSvc;
            m_PartDefineManager = APartDefineManager;
            // The user info is found by the app role's name and later passed to InitService when
            // the service is first created.
            m_UserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppRole.AppName);
            m_BrandID = ABrandID;
        }



        #region Private Method

        /// <summary>
        /// Creates the service only on the first call and returns the same instance afterwards, so
        /// InitService runs once per manager.
        /// </summary>
        private IPartTemplateService FindService()
        {
            if (m_Svc == null)
            {
                IUserInfo lUserInfoInfo = null;
                // The user info returned through the out parameter is not used; the service is set
                // up with m_UserInfo instead.
                m_Svc = (IPartTemplateService)GetServiceObject(typeof(IPartTemplateService), null, out lUserInfoInfo);
                m_Svc.InitService(m_UserInfo, m_SysConfigRole, m_DataSvc);
            }
            return m_Svc;
        }

        /// <summary>
        /// Rebuilds the columns from scratch. The names must match the filter expressions and delta
        /// fields used elsewhere (m_rid, m_code, m_templete_id, m_partdefine_id, m_sort_id).
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.Columns.Add("m_rid", typeof(decimal));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_sort_id", typeof(string));
            m_DataTable.Columns.Add("m_partdefine_id", typeof(string));
            m_DataTable.Columns.Add("m_templete_id", typeof(string));
            m_DataTable.Columns.Add("m_code", typeof(string));
            m_DataTable.Columns.Add("m_name", typeof(string));
            m_DataTable.Columns.Add("m_preview_path", typeof(string));
            m_DataTable.Columns.Add("m_prop_data", typeof(byte[]));
            // Makes m_rid the key if the table has none yet.
            SetPrimaryKey();
        }

        /// <summary>
        /// Works out the database name to pass to the client config manager, filling
        /// ARemoteObjConfig.DBInfo along the way. When ARemoteObjConfig is null the name stays
        /// empty and no remote setup happens.
        /// </summary>
        protected override void InitRemoteObject(IService ARemoteObject, CRemoteObjectConfig ARemoteObjConfig, Type AType, ref IErrorMsg AErrorObj)
        {
            string lBrandDBName = string.Empty;
            if (ARemoteObjConfig != null)
            {
                CDBInfo lDBInfo = null;
                if (m_SysConfigRole.AppRole.AppType == EAppType.Saas)
                {
                    // For the "CustomerBrand" brand, an existing DBInfo keeps its object and only
                    // takes the connection string from GetDBInfo; when there is none, the whole
                    // GetDBInfo result is stored.
                    if (CCommonOperation.StringEquals(m_BrandID, "CustomerBrand"))
                    {
                        lDBInfo = GetDBInfo(ARemoteObjConfig);
                        if (ARemoteObjConfig.DBInfo != null)
                        {
                            ARemoteObjConfig.DBInfo.ConnectionString = lDBInfo.ConnectionString;
                        }
                        else
                        {
                            ARemoteObjConfig.DBInfo = lDBInfo;
                        }
                    }
                    else
                    {
                        // Other SaaS brands use the config's own DBInfo, or the app config
                        // manager's DBInfo when the config has none.
                        if (ARemoteObjConfig.DBInfo == null)
                            lDBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
                        else
                            lDBInfo = ARemoteObjConfig.DBInfo;
                    }
                    lBrandDBName = lDBInfo.DBName;
                }
                else
                {
                    // Outside SaaS, the brand ID itself is the database name. GetDBInfo creates an
                    // Access entry for it when the config has no DBInfo yet.
                    lBrandDBName = m_BrandID;
                    ARemoteObjConfig.DBInfo = GetDBInfo(ARemoteObjConfig);
                }
            }
            // Remote setup runs only when a database name was found and the platform config
            // manager implements IClientConfigManager; otherwise ARemoteObject is left as it is.
            if (!string.IsNullOrEmpty(lBrandDBName) && m_SysConfigRole.PlatformConfigManager is IClientConfigManager)
            {
                ((IClientConfigManager)m_SysConfigRole.PlatformConfigManager).InitRemoteObject(m_SysConfigRole, ARemoteObject, ARemoteObjConfig, AType, lBrandDBName, ref AErrorObj);
            }
        }

        /// <summary>
        /// Picks the database in one of three ways: "CustomerBrand" looks it up by UserBrandDBID;
        /// other non-SaaS brands use or build an Access file entry; other SaaS brands use the app
        /// config manager's DBInfo.
        /// </summary>
        public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            CDBInfo lRemoteDBInfo = null;
            if (CCommonOperation.StringEquals(m_BrandID, "CustomerBrand"))
            {
                int lBrandDBID = ARemoteObjConfig.AppConfigManager.UserBrandDBID;
                lRemoteDBInfo = ARemoteObjConfig.AppConfigManager.GetSpecifityDBInfo(lBrandDBID);
                // For Upgrade brands the connection string is replaced by a Jet string for
                // <PartPlatformPath>\brand\<DBName>.mdb. This happens only when "DBName" occurs
                // after position 0 of the old string, because IndexOf > 0 excludes a match at the
                // very start.
                if (ARemoteObjConfig.UserBrnadType == EServiceType.Upgrade)
                {
                    string lAccessPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath() + "\\brand\\";
                    string lFileName = string.Format("{0}.mdb", lRemoteDBInfo.DBName);
                    if (lRemoteDBInfo.ConnectionString.IndexOf("DBName") > 0)
                    {
                        lRemoteDBInfo.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= " + lAccessPath + lFileName + ";Persist Security Info=True";
                    }
                }
            }
            else
            {
                if (m_SysConfigRole.AppRole.AppType != EAppType.Saas)
                {
                    // The Access entry is built only once and stored in the config, so later calls
                    // reuse it. For example, brand "B01" gives HostName <PartPlatformPath>\brand
                    // and FileName <PartPlatformPath>\brand\B01.mdb.
                    if ((ARemoteObjConfig.DBInfo == null) && (!string.IsNullOrEmpty(m_BrandID)))
                    {
                        CDBInfo lDBInfo = new CDBInfo();
                        lDBInfo.DBName = this.m_BrandID;
                        lDBInfo.DBMSID = (EDatabaseName)ConstDatabaseInfo.Const_MSAccess_DBID;
                        lDBInfo.DBMSName = ((EDatabaseName)ConstDatabaseInfo.Const_MSAccess_DBID).ToString();
                        lDBInfo.HostName = m_HelperContainer.SoftPathManger.GetPartPlatformPath() + "\\brand";
                        lDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                        string lFileName = Path.Combine(lDBInfo.HostName, string.Format("{0}.mdb", this.m_BrandID));
                        lDBInfo.FileName = lFileName;
                        lDBInfo.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= " + lFileName + ";Persist Security Info=True";
                        ARemoteObjConfig.DBInfo = lDBInfo;
                    }
                    // When the config already had a DBInfo, that object is returned unchanged.
                    lRemoteDBInfo = ARemoteObjConfig.DBInfo;
                }
                else
                {
                    // In this branch the config's own DBInfo is ignored.
                    lRemoteDBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;

                }
            }
            return lRemoteDBInfo;
        }

        /// <summary>
        /// Builds a local, unsaved template and adds it to m_DataTable. The sort ID is written
        /// straight into the row instead of through a property.
        /// </summary>
        public IPartTemplate CreatePartTemlate(IPartDefine APartDefine)
        {
            CPartTemplate lPartTemplate = new CPartTemplate(m_PartDefineManager, m_SysConfigRole, APartDefine);
            // AddRow runs before the RID and other values are set, and before the row is added to
            // the table.
            AddRow(lPartTemplate);
            // The RID comes from GetNewID on m_rid. The Add method later swaps it for the server's
            // RID.
            lPartTemplate.RID = GetNewID("m_rid");
            lPartTemplate.Row["m_sort_id"] = ((CPartDefine)APartDefine).SortID;
            lPartTemplate.PartDefineID = APartDefine.ID;
            lPartTemplate.BrandID = APartDefine.BrandID;
            m_DataTable.Rows.Add(lPartTemplate.Row);
            return lPartTemplate;
        }

         /// <summary>
         /// Sets up a template like CreatePartTemlate does but never adds its row to m_DataTable,
         /// so it is neither in the delta nor found by local lookups. It still uses up a value from
         /// GetNewID.
         /// </summary>
         public IPartTemplate CreateTempPartTemlate(IPartDefine APartDefine)
        {
            CTempPartTemplate lPartTemplate = new CTempPartTemplate(m_PartDefineManager, m_SysConfigRole, APartDefine) ;   
            lPartTemplate.RID = GetNewID("m_rid");
            lPartTemplate.PartDefineSortID = ((CPartDefine)APartDefine).SortID;
            lPartTemplate.PartDefineID = APartDefine.ID;
            lPartTemplate.BrandID = APartDefine.BrandID;
            return lPartTemplate;
        }

        protected bool m_IsEnableCache = true;
        /// <summary>
        /// A scratch table shared by every GetXFromDB method. Each clears and refills it, so rows
        /// from one call are replaced by the next.
        /// </summary>
        ExDataTable m_dtbResult = new ExDataTable();

        /// <summary>
        /// Drops the local rows without contacting the service; unsaved changes in the table are
        /// lost.
        /// </summary>
        public void Refresh()
        {
            m_DataTable.Clear();
            m_IsLoaded = false;
        }

        /// <summary>
        /// Adds a local row, then sends the delta of the whole table, so other pending changes go
        /// to the service in the same call.
        /// </summary>
        public IPartTemplate Add(IPartDefine APartDefine)
        {
            CPartTemplate lPartTemplate = (CPartTemplate)CreatePartTemlate(APartDefine);
            // Replaces the brand copied from the part define with this manager's brand.
            lPartTemplate.BrandID = m_BrandID;
            lPartTemplate.PartDefineID = APartDefine.ID;
            bool IsSucceded = false;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            // The delta is taken before the call and passed by ref; the service sends back the ID
            // mappings in it.
            byte[] lDeltaData = this.Delta;
            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    IsSucceded = lSvc.Add(ref lPassport, m_BrandID, ref lDeltaData, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }

            // Each returned row maps a local m_OldRID to the server's m_NewRID and template ID.
            // For example, old RID 5 selects with "m_rid = 5", and that row then gets the new RID
            // and its m_templete_id. AcceptChanges then marks the table unchanged so these rows
            // are not sent again. If the call fails, the new row stays pending.
            if (IsSucceded)
            {
                ExDataTable lChanges = new ExDataTable();
                lChanges.Vdata = lDeltaData;
                DataRow lChangesRow = null;
                DataRow lSourceRow = null;
                for (int i = 0; i < lChanges.Rows.Count; i++)
                {
                    lChangesRow = lChanges.Rows[i];
                    DataRow[] lFindRows = m_DataTable.Select(string.Format("{0} = {1}", "m_rid", lChangesRow["m_OldRID"].ToString()));
                    lSourceRow = lFindRows[0];
                    lSourceRow["m_rid"] = lChangesRow["m_NewRID"];
                    lSourceRow["m_templete_id"] = lChangesRow["m_ID"];
                }
                m_DataTable.AcceptChanges();
            }
            return lPartTemplate;
        }

        /// <summary>
        /// Writes the template's properties with SaveProp, then sends only this template's data,
        /// not the table delta. On success its changes are accepted; on failure Cancel undoes them.
        /// </summary>
        public bool Save(IPartTemplate APartTemplate)
        {
            bool IsSucceded = false;
            CPartTemplate lPartTemplate = (CPartTemplate)APartTemplate;

            ((CPartTemplate)APartTemplate).SaveProp();

            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            // Makes sure m_rid is the key before the template's data is serialized.
            SetPrimaryKey();
            byte[] lDeltaData = this.GetObjectData(lPartTemplate);
            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    IsSucceded = lSvc.Save(ref lPassport, m_BrandID, lDeltaData, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }
            if (IsSucceded)
                lPartTemplate.AcceptChanges();
            else
                lPartTemplate.Cancel();
            return IsSucceded;
        }

        /// <summary>
        /// Sends only the part-define ID and template ID. On success the template is removed from
        /// the manager; on failure its pending edits are cancelled.
        /// </summary>
        public bool Delete(IPartTemplate APartTemplate)
        {
            bool IsSucceded = false;
            CPartTemplate lPartTemplate = (CPartTemplate)APartTemplate;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lDeltaData = GetObjectData(lPartTemplate);
            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    IsSucceded = lSvc.Delete(ref lPassport, m_BrandID,APartTemplate.PartDefineID,APartTemplate.ID, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }
            if (IsSucceded)
                Remove(lPartTemplate);
            else
                lPartTemplate.Cancel();
            return IsSucceded;
        }

        /// <summary>
        /// Returns the service's raw bytes without merging them into the local table; a null
        /// ASourceIDTable sends null. There is no catch here, so a service exception is raised to
        /// the caller after the finally block runs.
        /// </summary>
        public byte[] QueryTemplateInfos(string ABrandID, ExDataTable ASourceIDTable)
        {
            byte[] lMsgVData = null;
            byte[] lErrorInfo = null;
            Type lType = typeof(IPartTemplateService);
            IUserInfo lCurUser = GetRemoteUser(lType);
            byte[] lTableData = null;
            if (ASourceIDTable != null)
                lTableData = ASourceIDTable.Vdata;

            // Server and WebService apps wrap the passport into the error buffer, which goes to
            // the service by ref.
            if (m_SysConfigRole.AppRole.AppType == EAppType.Server || m_SysConfigRole.AppRole.AppType == EAppType.WebService)
            {
                DataWrapSvc.AddPassport(GetPassport(lType));
                lErrorInfo = DataWrapSvc.Vdata;
            }

            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    lMsgVData = lSvc.QueryTemplateInfos(ABrandID, lTableData, ref lErrorInfo);
                }
            }
            finally
            {
                // The passport read back from the buffer is stored for the current user before
                // errors are handled.
                DataWrapSvc.Vdata = lErrorInfo;
                SetPassport(lCurUser, DataWrapSvc.GetPassport());
                ErrorTransact(DataWrapSvc.GetErrorObj());
            }
            return lMsgVData;
        }

        /// <summary>
        /// Checks the local rows first and calls the service only on a miss; returns null when
        /// neither has the ID.
        /// </summary>
        public virtual IPartTemplate GetTemplate(string ATemplateID)
        {
            IPartTemplate lTemplate = QueryTemplateByID(ATemplateID);
            if (lTemplate == null)
            {
                lTemplate = GetTemplateFromDBByID(ATemplateID);
            }
            return lTemplate;
        }

        /// <summary>
        /// Same lookup as GetTemplate, but by code.
        /// </summary>
        public virtual IPartTemplate GetTemplateByCode(string ACode)
        {
            IPartTemplate lTemplate = QueryTemplateByCode(ACode);
            if (lTemplate == null)
            {
                lTemplate = GetTemplateFromDBByCode(ACode);
            }
            return lTemplate;
        }

        /// <summary>
        /// Uses the filter "m_code = '&lt;code&gt;'" and returns the first match, or null when
        /// there is none.
        /// </summary>
        private IPartTemplate QueryTemplateByCode(string ACode)
        {
            IPartTemplate lTemplate = null;
            List<CPartTemplate> lTemlatelist = Find(string.Format("{0} = '{1}'", "m_code", ACode));
            if ((lTemlatelist != null) && (lTemlatelist.Count > 0))
            {
                lTemplate = (IPartTemplate)lTemlatelist[0];
            }
            return lTemplate;
        }

        /// <summary>
        /// Same as QueryTemplateByCode, but filters on m_templete_id.
        /// </summary>
        private IPartTemplate QueryTemplateByID(string ATemplateID)
        {
            IPartTemplate lTemplate = null;
            List<CPartTemplate> lTemlatelist = Find(string.Format("{0} = '{1}'", "m_templete_id", ATemplateID));
            if ((lTemlatelist != null) && (lTemlatelist.Count > 0))
            {
                lTemplate = (IPartTemplate)lTemlatelist[0];
            }
            return lTemplate;
        }

        /// <summary>
        /// The service returns a serialized table; only its first row is used and merged through
        /// FindPartTemplate. The passport is stored back for the user in the finally block, whether
        /// or not the call succeeds. The result stays null when no data comes back.
        /// </summary>
        protected IPartTemplate GetTemplateFromDBByID(string ATemplateID)
        {
            IPartTemplate lPartTemplate = null;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lResult = null;
            IUserInfo lCurUser = null;
            try
            {
                if (m_UserInfo.AppType != EAppType.WinForm || m_UserInfo.AppType != EAppType.WebForm)
                {
                    lPassport = GetPassport(typeof(IPartTemplateService), out lCurUser);
                }
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    lResult = lSvc.GetSpecifityPartTemlate(ref lPassport, m_BrandID, ATemplateID, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                SetPassport(lCurUser, lPassport);
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }
        
            if (lResult != null)
            {
                m_dtbResult.Clear();
                m_dtbResult.Vdata = lResult;
                if (m_dtbResult.Rows.Count > 0)
                {
                    DataRow lRow = m_dtbResult.Rows[0];
                    lPartTemplate = FindPartTemplate(lRow);              
                }
            }
            return lPartTemplate;
        }

        /// <summary>
        /// Same flow as GetTemplateFromDBByID, but the service looks the template up by code.
        /// </summary>
        protected IPartTemplate GetTemplateFromDBByCode(string ACode)
        {
            IPartTemplate lPartTemplate = null;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lResult = null;
            IUserInfo lCurUser = null;
            try
            {
                if (m_UserInfo.AppType != EAppType.WinForm || m_UserInfo.AppType != EAppType.WebForm)
                {
                    lPassport = GetPassport(typeof(IPartTemplateService), out lCurUser);
                }
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    lResult = lSvc.GetSpecifityPartTemlateByCode(ref lPassport, m_BrandID, ACode, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                SetPassport(lCurUser, lPassport);
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }

            if (lResult != null)
            {
                m_dtbResult.Clear();
                m_dtbResult.Vdata = lResult;
                if (m_dtbResult.Rows.Count > 0)
                {
                    DataRow lRow = m_dtbResult.Rows[0];
                    lPartTemplate = FindPartTemplate(lRow);
                }
            }
            return lPartTemplate;
        }


        /// <summary>
        /// Returns the template already known under the row's m_rid, so loading the same row again
        /// adds no duplicate. Otherwise it builds a new template from the row.
        /// </summary>
        private IPartTemplate FindPartTemplate(DataRow ARow)
        {
            CPartTemplate lPartTemplate = null;
            long lRID = ExConvert.ToInt64(ARow["m_rid"]);
            lPartTemplate = Find(lRID);
            if (lPartTemplate == null)
            {
                lPartTemplate = new CPartTemplate(m_PartDefineManager, m_SysConfigRole);
                AddRow(lPartTemplate);
                lPartTemplate.RowToObject(ARow);
                // Marks the loaded row as accepted, so it does not count as a local change in a
                // later Delta or BatchSave.
                this.AcceptChanges(lPartTemplate);
            }
            return lPartTemplate;
        }

        /// <summary>
        /// An empty local result also goes to the service, so a sort with no templates is queried
        /// remotely on every call.
        /// </summary>
        public IPartTemplateList GetListBySort(string ASortID)
        {
            IPartTemplateList lTemplatelistBySort = QueryTemplateBySort(ASortID);
            if (lTemplatelistBySort == null || lTemplatelistBySort.Count == 0)
            {
                lTemplatelistBySort = GetListFromDBBySort(ASortID);
            }
            return lTemplatelistBySort;
        }

        /// <summary>
        /// Returns an empty list rather than null when nothing matches.
        /// </summary>
        private IPartTemplateList QueryTemplateBySort(string ASortID)
        {
            CPartTemplateList lTemplatelist = new CPartTemplateList();
            List<CPartTemplate> lTemlist = Find(string.Format("{0} = '{1}'", "m_sort_id", ASortID));
            if ((lTemlist != null) && (lTemlist.Count > 0))
            {
                foreach (CPartTemplate lTemplist in lTemlist)
                {
                    lTemplatelist.Add(lTemplist);
                }
            }
            return lTemplatelist;
        }

        /// <summary>
        /// Same cache-then-service pattern as GetListBySort, keyed on the part-define ID.
        /// </summary>
        public IPartTemplateList GetList(string APartDefineID)
        {
            IPartTemplateList lTemplatelist = QueryTemplate(APartDefineID);
            if (lTemplatelist == null || lTemplatelist.Count == 0)
            {
                lTemplatelist = GetListFromDB(APartDefineID);
            }
            return lTemplatelist;
        }


        /// <summary>
        /// Example filter: "m_partdefine_id = 'P01'".
        /// </summary>
        private IPartTemplateList QueryTemplate(string APartDefineID)
        {
            CPartTemplateList lTemplatelist = new CPartTemplateList();
            List<CPartTemplate> lTemlist = Find(string.Format("{0} = '{1}'", "m_partdefine_id", APartDefineID));
            if ((lTemlist != null) && (lTemlist.Count > 0))
            {
                foreach (CPartTemplate lTemplist in lTemlist)
                {
                    lTemplatelist.Add(lTemplist);
                }
            }
            return lTemplatelist;
        }

        /// <summary>
        /// Merges every returned row into the local table, then re-runs the local query. The result
        /// therefore also includes templates that were already cached, and is an empty list rather
        /// than null when the service returns nothing.
        /// </summary>
        private IPartTemplateList GetListFromDB(string APartDefineID)
        {
            IPartTemplateList lTemplatelist = null;
            List<CPartTemplate> lTemlist = Find(string.Format("{0} = '{1}'", "m_partdefine_id", APartDefineID));
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lResult = null;
            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    lResult = lSvc.QueryPartTemplate(ref lPassport, m_BrandID, APartDefineID, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }

            if (lResult != null)
            {
                m_dtbResult.Clear();
                m_dtbResult.Vdata = lResult;
                foreach (DataRow lRow in m_dtbResult.Rows)
                {
                    FindPartTemplate(lRow);
                }
            }
            lTemplatelist = QueryTemplate(APartDefineID);
            return lTemplatelist;
        }

        /// <summary>
        /// Unlike GetListFromDB, this returns null when the service gives back no data.
        /// </summary>
        private IPartTemplateList GetListFromDBBySort(string ASortID)
        {
            IPartTemplateList lTemplatelist = null;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lResult = null;
            try
            {
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    lResult = lSvc.QueryPartTemplateBySort(ref lPassport, m_BrandID, ASortID, out lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                CErrorMsg lResultErrorObj = CCommonOperation.DeserializeErrorObj(lErrorInfo);
                ErrorTransact(lResultErrorObj);
            }
            if (lResult != null)
            {
                m_dtbResult.Clear();
                m_dtbResult.Vdata = lResult;
                foreach (DataRow lRow in m_dtbResult.Rows)
                {
                    CPartTemplate lPartTemplate = (CPartTemplate)FindPartTemplate(lRow);
                    // The sort ID is copied from the returned row and then accepted, so this edit
                    // is not sent as a pending change.
                    lPartTemplate.PartDefineSortID = lRow["m_sort_id"].ToString();
                    AcceptChanges(lPartTemplate);
                }
                lTemplatelist = QueryTemplateBySort(ASortID);
            }
            return lTemplatelist;
        }

        /// <summary>
        /// Updates the sort ID in every cached row of the part define. Each row is accepted, so the
        /// edit stays local and is not sent to the service.
        /// </summary>
        public void UpdatePartDefineSort(CPartDefine APartDefine)
        {
            string lFilterExpression = string.Format("{0} = '{1}'", "m_partdefine_id", APartDefine.ID);    
            DataRow[] lFindRows = m_DataTable.Select(lFilterExpression);
            if (lFindRows.Length > 0)
            {
                foreach (DataRow lRow in lFindRows)
                {
                    lRow["m_sort_id"] = APartDefine.SortID;
                    lRow.AcceptChanges();
                }
            }
        }

        #endregion

        /// <summary>
        /// Sends the delta of the whole table. On success all changes are accepted; on failure
        /// RejectChanges drops every pending change in the table, including new rows.
        /// </summary>
        public bool BatchSave()
        {
            bool IsSucceded = false;
            IErrorMsg lErrorObj = null;
            byte[] lPassport = null;
            byte[] lErrorInfo = null;
            byte[] lDeltaData = this.Delta;
            try
            {
                if (m_UserInfo.AppType != EAppType.WinForm || m_UserInfo.AppType != EAppType.WebForm)
                {
                    // The passport is wrapped into the error buffer, which carries it to the
                    // service by ref.
                    lPassport = GetPassport(typeof(IPartTemplateService));
                    DataWrapSvc.AddPassport(lPassport);
                    lErrorInfo = DataWrapSvc.Vdata;
                }
                IPartTemplateService lSvc = FindService();
                if (lSvc != null)
                {
                    IsSucceded = lSvc.BatchSave(m_BrandID, lDeltaData, ref lErrorInfo);
                }
            }
            catch (System.Exception e)
            {
                ErrorTransact(e);
            }
            finally
            {
                DataWrapSvc.Vdata = lErrorInfo;
                lErrorObj = DataWrapSvc.GetErrorObj();
                ErrorTransact(lErrorObj);
            }
            if (IsSucceded)
                AcceptChanges();
            else
                m_DataTable.RejectChanges();
            return IsSucceded;
        }

        /// <summary>
        /// Called from CreateSchema and Save; when a key already exists, nothing changes.
        /// </summary>
        private void SetPrimaryKey()
        {
            if (m_DataTable.PrimaryKey.Length == 0)
            {
                DataColumn[] pk = new DataColumn[1];
                pk[0] = m_DataTable.Columns["m_rid"];
                m_DataTable.PrimaryKey = pk;
            }
        }
    }

    /// <summary>
    /// A counter for the whole process that gives out string IDs "1", "2", and so on. Its single
    /// instance is created on the first read of Manager.
    /// </summary>
    class CIDManager
    {
        private int m_nCurrentID = 0;
        #region Singleton Object
        private static CIDManager m_SpaceObject;
        private CIDManager()
        {
        }

        public static CIDManager Manager
        {
            get
            {
                if (m_SpaceObject == null)
                {
                    m_SpaceObject = new CIDManager();
                }
                return m_SpaceObject;
            }
        }
        #endregion Singleton Object

        /// <summary>
        /// Increments before returning, so the first call gives "1". The int counter wraps to
        /// negative after int.MaxValue in an unchecked context.
        /// </summary>
        public string CreateID()
        {
            m_nCurrentID++;
            return m_nCurrentID.ToString();
        }
    }
    #endregion IModule Model Factory Class
}
