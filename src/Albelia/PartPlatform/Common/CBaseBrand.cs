/*
 * Holds one brand's descriptive settings (code, name, display and test flags, load flag, order,
 * product type, inner and publish versions) along with the config role and data access service it
 * was built with. RowToObject fills these settings from a DataRow: two columns are required and
 * every other column is optional, falling back to a default when absent. The constructors store
 * the role and data service and then call InitManager, which has no body here. Error display is
 * passed on to m_ErrorManager.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

using quaveTia.Common;
using Albelia.PartPlatform.Common.ExpertSystem;
using Albelia.PartPlatform.Client;

namespace Albelia.PartPlatform.Common
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CBaseBrand : BaseObject, IDisposable
    {
        #region 属性

        protected string m_BrandID = string.Empty;
        protected string m_Code = string.Empty;
        protected string m_Name = string.Empty;
        protected string m_BrandProductType = string.Empty;
        /// <summary>
        /// Unlike the neighbouring fields, both version fields are private, so subclasses reach
        /// them only through the virtual properties.
        /// </summary>
        long m_InnerVersion = 0;
        long m_PublishVersion = 0;

        protected bool m_IsDisplay = false;
        protected bool m_IsTest = false;
        protected int m_Order = 0;
        protected ISysConfigRole m_SysConfigRole = null;

        protected string m_ConnectionStr = string.Empty;
        protected bool m_IsCustomBrand = false;

        protected bool m_IsBeforehandLoad = false;

        protected IErrorMsg m_ErrorObj = new CErrorMsg();

        public virtual long InnerVersion
        {
            get { return m_InnerVersion; }
            set { m_InnerVersion = value; }
        }

        public virtual long PublishVersion
        {
            get { return m_PublishVersion; }
            set { m_PublishVersion = value; }
        }

        public virtual string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public virtual string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }
        
        public virtual bool IsCustomBrand
        {
            get { return m_IsCustomBrand; }
            set { m_IsCustomBrand = value; }
        }
        public virtual bool IsDisplay
        {
            get { return this.m_IsDisplay; }
            set { m_IsDisplay = value; }

        }

        public virtual string BrandProductType
        {
            get { return this.m_BrandProductType; }
            set { m_BrandProductType = value; }
        }

        public virtual bool IsTest
        {
            get { return this.m_IsTest; }
            set { m_IsTest = value; }
        }

        public virtual bool IsBeforehandLoad
        {
            get { return this.m_IsBeforehandLoad; }
            set { this.m_IsBeforehandLoad = value; }
        }

        public virtual int Order
        {
            get { return this.m_Order; }
            set { this.m_Order = value; }
        }

       
        public string ConnectionStr
        {
            get { return m_ConnectionStr; }
            set { m_ConnectionStr = value; }
        }

        /// <summary>
        /// Reads and writes m_DataSvc, the same field the data-service constructors assign.
        /// </summary>
        public IDataAccess DataSvc
        {
            get { return m_DataSvc; }
            set { m_DataSvc = value; }
        }
        #endregion

        #region 构造器
        public CBaseBrand()
        {
        }
       
        /// <summary>
        /// Chains to the empty constructor; no brand ID is given, so InitManager gets whatever
        /// BrandID returns, which is the empty-string initializer unless a subclass overrides the
        /// property.
        /// </summary>
        public CBaseBrand(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            m_DataSvc = ADataSvc;
            this.InitManager(BrandID, ADataSvc);
        }

        /// <summary>
        /// Stores m_BrandID before calling InitManager, so InitManager receives the supplied ID
        /// rather than the empty default.
        /// </summary>
        public CBaseBrand(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            m_DataSvc = ADataSvc;
            this.InitManager(BrandID, ADataSvc);        

        }

        /// <summary>
        /// Releases nothing itself; when disposing is true it only suppresses finalization.
        /// </summary>
        protected  override void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

        }
        private void InitManager(string p_BrandID, IDataAccess p_DataSvc)
        {
        }
        #endregion

       
        /// <summary>
        /// Every value is set through the virtual properties, so subclass overrides run. The
        /// m_name_en and m_brand_name columns are required: indexing a missing column name throws
        /// ArgumentException, while a DBNull value turns into an empty string through ToString.
        /// </summary>
        public  void RowToObject(DataRow ARow)
        {
            this.Code = ARow["m_name_en"].ToString();
            this.Name = ARow["m_brand_name"].ToString();
            DataTable LTable = ARow.Table;
            // Each optional column is checked against the row's table schema, so rows from queries
            // with fewer columns still load; a missing display column means visible (true), while
            // the other flags default to false.
            if (LTable.Columns.Contains("m_is_display"))
            {
                this.IsDisplay = ExConvert.ToBoolean(ARow["m_is_display"]);
            }
            else
            {
                this.IsDisplay = true;
            }
            if (LTable.Columns.Contains("m_brand_product_type"))
            {
                this.BrandProductType = ARow["m_brand_product_type"].ToString();
            }
            else
            {
                this.BrandProductType = string.Empty;
            }

            if (LTable.Columns.Contains("m_is_test"))
            {
                this.IsTest = ExConvert.ToBoolean(ARow["m_is_test"]);
            }
            else
            {
                this.IsTest = false;
            }
            if (LTable.Columns.Contains("m_is_beforehandload"))
            {
                this.IsBeforehandLoad = ExConvert.ToBoolean(ARow["m_is_beforehandload"]);
            }
            else
            {
                this.IsBeforehandLoad = false;
            }
            if (LTable.Columns.Contains("m_order"))
            {
                this.Order = ExConvert.ToInt32(ARow["m_order"]);
            }
            else
            {
                this.Order = 0;
            }


            // Both versions are converted with ExConvert.ToInt32 and the result is widened into
            // the long properties.
            if (LTable.Columns.Contains("m_inner_version"))
            {
                InnerVersion = ExConvert.ToInt32(ARow["m_inner_version"]);
            }
            else
            {
                InnerVersion = 0;
            }
            if (LTable.Columns.Contains("m_publish_version"))
            {
                PublishVersion = ExConvert.ToInt32(ARow["m_publish_version"]);
            }
            else
            {
                PublishVersion = 0;
            }

        }

        #region 消息处理
        protected override void ShowErrorMessage(string AErrorMessage)
        {
            m_ErrorManager.ShowErrorMessage(AErrorMessage);
        }

        /// <summary>
        /// The error object is shown and then cleared; it is passed by ref on the local parameter,
        /// so any replacement the manager makes does not reach the caller's variable.
        /// </summary>
        protected override void ShowErrorMessage(IErrorMsg AErrorObj)
        {
            m_ErrorManager.ShowErrorMessage(ref AErrorObj);
            m_ErrorManager.ClearAllError(ref AErrorObj);
        }
        #endregion



    }
}
