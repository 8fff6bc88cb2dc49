/*
 * Keeps user accounts as CUserDefine objects backed by rows of an in-memory table keyed by RID. It
 * loads users for one organ at a time through CUserClientService, saves changes in a batch and
 * answers IQueryUserSvc lookups. The constructor registers the group-user, user-role and user
 * app-product managers as child managers and also lists them in m_ChildTable by table name, which
 * every new user receives. The app-product manager gets both the app-product lookup and this
 * manager as its user lookup. FindUser and QueryUserDefineByID search only rows already in the
 * table, so they find users only after Load or CreateUser has put them there.
 */
namespace TalbeRex
{
    using System;
    using System.Data;
    using System.Collections;
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.Common;

    public class CUserManager : CBaseManagerTemplateEx<CUserDefine>, IQueryUserSvc
    {
        
        private CUserClientService m_Svc ;
        private CGroupUserRelationManager m_GroupUserRelationManager;
        private CUserRoleRelationManager m_UserRoleRelationManager;
        private CUserAppProductManager m_UserAppProductManager;
        private IQueryAppProductSvc m_QueryAppProductSvc;
        private IQueryEmployeeSvc m_QueryEmployeeSvc;
        private IQueryBrandSvc m_QueryBrandSvc;
        /// <summary>
        /// Maps a child table name to its manager; it is filled in the constructor and handed to
        /// every CUserDefine that CreateCtrlItem builds.
        /// </summary>
        private Hashtable m_ChildTable = new Hashtable();

        /// <summary>
        /// Leaves every collaborator null; only the other constructor sets up services and child
        /// managers.
        /// </summary>
        public CUserManager()
        {
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AGroupUserManager"></param>
        /// <param name="AUserRoleManager"></param>
        /// <param name="AQueryAppProductSvc"></param>
        /// <param name="AQueryEmployeeSvc"></param>
        /// <param name="AQueryBrandSvc"></param>
        public CUserManager(ISysConfigRole ASysConfigRole, CGroupUserRelationManager AGroupUserManager, CUserRoleRelationManager AUserRoleManager,IQueryAppProductSvc AQueryAppProductSvc,IQueryEmployeeSvc AQueryEmployeeSvc,IQueryBrandSvc AQueryBrandSvc)
            : base(TUserInfoTable.TableName, ASysConfigRole)
        {
            this.m_QueryBrandSvc = AQueryBrandSvc;
            this.m_QueryAppProductSvc = AQueryAppProductSvc;
            this.m_QueryEmployeeSvc = AQueryEmployeeSvc;
            this.m_UserAppProductManager = new CUserAppProductManager(ASysConfigRole);
            m_UserAppProductManager.SetAppProductQuerySvc(AQueryAppProductSvc);
            this.m_UserAppProductManager.SetUserQuerySvc(this);
            this.m_GroupUserRelationManager = AGroupUserManager;
            this.m_UserRoleRelationManager = AUserRoleManager;
            base.AppendChildManager(AGroupUserManager);
            base.AppendChildManager(AUserRoleManager);
            base.AppendChildManager(this.m_UserAppProductManager);
            this.m_ChildTable.Add(TUserRoleRelationTable.TableName, AUserRoleManager);
            this.m_ChildTable.Add(TGroupUserRelation.TableName, AGroupUserManager);
            this.m_ChildTable.Add("T_UserAppProduct", this.m_UserAppProductManager);
        }
        /// <summary>
        /// 获取用户服务
        /// </summary>
        /// <returns></returns>
        private CUserClientService FindService()
        {
            // The client service is created on first use and reused after that.
            if (this.m_Svc == null)
            {
                this.m_Svc = new CUserClientService(this.m_SysConfigRole);
            }
            return this.m_Svc;
        }

        protected override void CreateSchema()
        {
            // Columns are added without clearing first, so this expects a table that has no
            // columns yet.
            if (this.m_DataTable == null)
            {
                this.m_DataTable = new ExDataTable();
            }
            this.m_DataTable.Columns.Add(TUserInfoTable.RID, typeof(Int64));
            this.m_DataTable.Columns.Add(TUserInfoTable.SN, typeof(Int64));
            this.m_DataTable.Columns.Add(TUserInfoTable.OrganCode, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.UserID, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.AccountCode, typeof(String));

            this.m_DataTable.Columns.Add(TUserInfoTable.AreaID, typeof(Int32));
            this.m_DataTable.Columns.Add(TUserInfoTable.LoginServerID, typeof(Int32));
            this.m_DataTable.Columns.Add(TUserInfoTable.LoginName, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.UserFullname, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.EmployeeCode, typeof(String));            
            this.m_DataTable.Columns.Add(TUserInfoTable.UserPassword, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.UserType, typeof(Int32));
            this.m_DataTable.Columns.Add(TUserInfoTable.UserStatus, typeof(Int32));
            this.m_DataTable.Columns.Add("m_catalog_id", typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.OwnerBrand, typeof(String));
            this.m_DataTable.Columns.Add(TUserInfoTable.Remark, typeof(String));

            // RID is the only key column; the server's m_NewRID can replace it in UpdateID.
            this.SetPrimaryKey(this.m_DataTable, new string[] { TUserInfoTable.RID });
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        protected override CUserDefine CreateCtrlItem()
        {
            CUserDefine result = new CUserDefine(this.m_SysConfigRole, this.m_ChildTable,this.m_QueryEmployeeSvc,this.m_QueryBrandSvc);
            base.NewItem(result);
            result.RID = base.GetNewID(TUserInfoTable.RID);
            // RID comes from GetNewID, but SN comes from GetSn.
            result.SN = base.GetSn(TUserInfoTable.SN);
            // Each new user gets a fresh GUID string as its brand catalog ID.
            result.BrandCatalogID = Guid.NewGuid().ToString();
            base.AddItem(result);           
            return result;
        }

        public CUserDefine CreateUser()
        {
            return this.CreateCtrlItem();
            
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <returns></returns>
        public bool BatchSave()
        {
            bool result_value = false;
            CUserClientService Svc = this.FindService();
            if (Svc != null)
            {
                // The pending changes go to the service by ref, and the reply bytes are checked by
                // CheckMethodParameters before UpdateID reads them.
                byte[] data = this.GetChanges();
                result_value = Svc.BatchSave(ref data);
                if (result_value)
                {
                    object[] method_params = new object[1];
                    method_params[0] = data;
                    if (this.CheckMethodParameters(method_params))
                    {
                        this.UpdateID(data);
                    }
                    // Changes are accepted after any successful save, even when the reply fails
                    // the check and no IDs are written back.
                    this.AcceptChanges();
                }
            }
            return result_value;
        }


        protected override void UpdateID(CUserDefine  AObject, DataRow ARow)
        {
            // The reply row supplies AccountCode from m_ID, RID from m_NewRID and UserID from the
            // UserID column. AObject is used directly, so it must not be null.
            AObject.AccountCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.UserID = ARow[TUserInfoTable.UserID].ToString();
            this.AcceptChanges(AObject);
        }
        
        #region"修改用户密码"
        public bool ChangePassword(CUserDefine AUserDefine)
        {
            bool result_value = false;
            CUserClientService Svc = this.FindService();
            if( Svc != null )
            {
                // The whole user is serialized, and nothing local is changed or accepted
                // afterwards.
                byte[] data = AUserDefine.ToBytes();
                result_value = Svc.ChangePassword( data );                
            }
            return result_value;
        
        }
        #endregion       


        /// <summary>
        /// 装配数据
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="AList"></param>
        public void Load(string AOrganCode, ref CUserList AList)
        {
            // A null list is replaced with a new one that the caller receives through ref; an
            // existing list is emptied and reused.
            if (AList == null)
            {
                AList = new CUserList();
            }
            else
            {
                AList.Clear();
            }

            ExDataTable data = null;
            string expr = string.Format("{0} = '{1}'",TUserInfoTable.OrganCode,AOrganCode);
            // The local rows are searched first, e.g. organ "001" gives the filter "<OrganCode
            // column> = '001'". The server is asked only when no local row matches, so an organ
            // with no users is queried again on every call.
            DataRow[] rows = this.m_DataTable.Select(expr, "",DataViewRowState.CurrentRows);
            if (rows.Length > 0)
            {
                CUserDefine user = null ;
                foreach(DataRow row in rows)
                {
                    user = GetObject(row);
                    if (user != null)
                    {
                        AList.Add(user);
                    }
                }
            }
            else {
                CUserClientService Svc = this.FindService();
                if (Svc != null)
                {
                    data = Svc.Select(AOrganCode);
                    if (data != null && data.Rows.Count > 0)
                    {
                        // Used only when the server returns at least one row; otherwise AList
                        // stays empty.
                        this.FillData(data, AList);
                    }
                }

            }
        }

        public CUserDefine FindUser(string AOrganCode, string AccountCode)
        {
            CUserDefine user = null;
            // Both conditions must hold; the first matching current row is returned, or null if
            // there is none.
            string expr = "({0} = '{1}') and ({2} = '{3}')";
            expr = string.Format(expr, TUserInfoTable.OrganCode, AOrganCode, TUserInfoTable.AccountCode, AccountCode);


            DataRow[] rows = this.m_DataTable.Select(expr, "", DataViewRowState.CurrentRows) ;
            if( rows.Length > 0 )
            {
                user = this.GetObject(rows[0]);
            }
            return user;
        }


        public DataTable Clone()
        {
            // Copies only the schema (columns and key), not the rows.
            return this.m_DataTable.Clone();
        }

        #region IQueryUserSvc Members

        public CUserDefine QueryUserDefineByAccount(string AOrganCode, string AccountCode)
        {
            return this.FindUser(AOrganCode,AccountCode);
        }

        public CUserDefine QueryUserDefineByID(string AOrganCode, string AUserID)
        {
            CUserDefine user = null;
            string expr = "({0} = '{1}') and ({2} = '{3}')";
            // Same search as FindUser, but matching UserID instead of AccountCode.
            expr = string.Format(expr, TUserInfoTable.OrganCode, AOrganCode, TUserInfoTable.UserID, AUserID);
            DataRow[] rows = this.m_DataTable.Select(expr, "", DataViewRowState.CurrentRows);
            if (rows.Length > 0)
            {
                user = this.GetObject(rows[0]);
            }
            return user;
        }

        #endregion

    }
}
