/*
 * Implements a COM-visible application object that signs a back-office user in, keeps the per-user
 * brand and product-catalog tables returned at login, and exposes them through
 * IBelreviaApplication. Login shows the login dialog and, on success, stores the user info and
 * creates the business-platform object. If the user's server data holds an activated-brands table
 * whose first row has a brand id, Login loads the product catalog for the default brand.
 * ProductCatalogCount, ProductCatalogItem and BrandCount read those cached tables and return zero
 * or null until then. The flags m_IsLogin, m_IsLoginOut and m_IsLoaded stop login, logout and
 * catalog loading from repeating once each has succeeded or run.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Attribute;
using quaveTia.Client.Common;


using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Client;


namespace Albelia.PartPlatform.Client
{
    // With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    // object only through IBelreviaApplication.
    [ClassInterface(ClassInterfaceType.None)]
    [CPlatformAttribute(EPlatformType.Belrevia)]
    [CApplicationAttribute(EAppType.EXE, "Belrevia", "HKEY_LOCAL_MACHINE\\SoftWare\\BelreviaSoft", "Path")]

    #region CBelreviaApplicationV2Impl
    public class CBelreviaApplicationV2 : CBaseApplication, IBelreviaApplication
    {
        #region Constructors

        public CBelreviaApplicationV2()
        {
            // Passes the runtime type rather than typeof(CBelreviaApplicationV2), so a subclass
            // instance is initialized with its own type.
            Init(GetType());

        }
        #endregion


        #region IApplication Members

        /// <summary>
        /// Once a login has succeeded, later calls skip the dialog and return true; a failed
        /// attempt leaves m_IsLogin false, so the next call runs the dialog again.
        /// </summary>
        public override bool Login(String sKey)
        {
            if (m_IsLogin == false)
            {
                bool retOk = false;

                IErrorMsg anErrInfo = null;

                IUserInfo anUserInfo = null;

                byte[] LoginIcon = null;

                bool bSaveLoginName = false;

                // The default brand id depends only on the configured language type: Simple gets a
                // fixed identifier string, any other type gets the literal brand name. This value,
                // not the server's brand id, is what the catalog query receives.
                if (this.m_SysConfigRole.LanguageType == enumConvertFlag.Simple)
                {
                    m_DefaultBrandID = "b1dbd956-8b84-4215-ae87-23d86a14f11a";
                }
                else
                {
                    m_DefaultBrandID = "Belrevia";
                }

                // Runs the login as a back-stage user and passes sKey through; the ref arguments
                // are filled by the login manager.
                retOk = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.ESysUser_BackStageMan, ref anUserInfo, false, ref LoginIcon, ref bSaveLoginName, sKey);

                if (retOk)
                {
                    //登录信息
                    this.m_UserInfo = anUserInfo;
                    // The business platform is created only once per instance, from the first
                    // successful user's info.
                    if (this.m_BizPlatform == null)
                    {
                        this.m_BizPlatform = new Albelia.BizPlatform.Client.CBizPlatform(anUserInfo);
                    }
                    //处理服务器的数据
                    if (m_UserInfo.UserData != null)
                    {
                        ExDataSet anUserData = ExDataSet.SetData(m_UserInfo.UserData);
                        if (anUserData.Tables.Contains("T_UserActivateBrands"))
                        {
                            // The 'as' cast yields null if the table is not an ExDataTable, which
                            // the next check covers; BrandCount later reads this field.
                            m_UserActivateBrand = anUserData.Tables["T_UserActivateBrands"] as ExDataTable;
                            if (m_UserActivateBrand != null && m_UserActivateBrand.Rows.Count > 0)
                            {
                                DataRow anActivateBrand = m_UserActivateBrand.Rows[0];

                                String sBrandID = anActivateBrand["m_brand_id"].ToString();
                                // The first row's brand id only decides whether to load; an empty
                                // or DBNull id (DBNull.ToString gives an empty string) skips the
                                // catalog load.
                                if (!String.IsNullOrEmpty(sBrandID))
                                {
                                    // 产品目录,使用默认品牌
                                    this.TransactProductCatalog(m_DefaultBrandID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    ErrorTransact(anErrInfo);
                }

                // Also covers the failure path, where it stays false so Login can be retried.
                m_IsLogin = retOk;

            }

            return m_IsLogin;
        }

        public void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        {
        }

        public override bool Logout()
        {
            // Opens a fixed web address through the shell on every call, even when the base logout
            // has already succeeded.
            Process.Start("http://www.upload-portal.example/upload/");
            if (m_IsLoginOut == false)
            {
                // base.Logout is called until it returns true, after which its result is cached.
                m_IsLoginOut = base.Logout();
            }
            return m_IsLoginOut;
        }
        #endregion

        #region IBelreviaApplicationImpl
        /// <summary>
        /// 获取产品目录个数
        /// </summary>
        public int ProductCatalogCount
        {
            get
            {
                // Zero until TransactProductCatalog has loaded the table.
                int iCount = 0;
                if (this.m_UserProductCatalogTable != null)
                {
                    iCount = this.m_UserProductCatalogTable.Rows.Count;
                }
                return iCount;
            }
        }

        public string AccountsServerInfo
        {
            get
            {
                string xmlServerInfo = string.Empty;
                // The hash input is today's local date as yyyy-MM-dd, so the value changes once a
                // day.
                string xmlVerify = DateTime.Now.ToString("yyyy-MM-dd");

                // Reads m_UserInfo, which Login sets on success; the result is the login name, a
                // semicolon, then the security manager's Get_MD5_Method2 of the date string.
                xmlServerInfo = this.m_UserInfo.LoginName + ";" + this.m_HelperContainer.SecurityManager.Get_MD5_Method2(xmlVerify);
                return xmlServerInfo;
            }
        }

        public DataRow ProductCatalogItem(int AIndex)
        {
            DataRow anItemRow = null;
            // Returns null when no catalog is loaded or the index is out of range; with 3 rows,
            // indexes 0 to 2 return rows, while -1 or 3 give null.
            if (m_UserProductCatalogTable != null
                && m_UserProductCatalogTable.Rows.Count > 0
                && (AIndex >= 0 && AIndex < m_UserProductCatalogTable.Rows.Count))
            {
                anItemRow = m_UserProductCatalogTable.Rows[AIndex];
            }
            return anItemRow;
        }

        //获取业务平台插件
        public IBizPlatform BizPlatform
        {
            get
            {
                return m_BizPlatform;
            }
        }
        public string GetLoginADURL()
        {
            return this.WebList.GetLoginADURL();
        }
        public string GetIOSearchDlgADURl(string AKey)
        {
            // Forwards the key unchanged to WebList.GetBokSearchDlgADURl.
            return this.WebList.GetBokSearchDlgADURl(AKey);

        }

        #endregion

        #region Privates
        /// <summary>
        /// 事务-产品目录
        /// </summary>
        private void TransactProductCatalog(string ABrandID)
        {
            // m_IsLoaded is set before the query, so a query that throws is not retried on a later
            // call.
            if (!m_IsLoaded)
            {

                m_IsLoaded = true;

                CDyncMenuManager anDymMan = new CDyncMenuManager(this.AppRole);

                //传入品牌参数
                m_UserProductCatalogTable = anDymMan.QueryProductCatalogForBelrevia(ABrandID);
            }

        }
        #endregion


        #region Machine
        public string GetMachineID()
        {
            // Appends "888" to the machine id: "ABC" becomes "ABC888", and a null or empty id
            // gives just "888".
            string m_sMachineID = CCommonOperation.GetMachineID32();
            if (!String.IsNullOrEmpty(m_sMachineID))
            {
                m_sMachineID += "888";
            }
            else
            {
                m_sMachineID = "888";
            }
            return m_sMachineID;
        }
        #endregion

        #region Att
        private IBrand m_CurrBrand;

        /// <summary>
        /// Activated-brand table from the login data; null until Login finds T_UserActivateBrands.
        /// </summary>
        private System.Data.DataTable m_UserActivateBrand;

        /// <summary>
        /// Product catalog for the default brand, set at most once by TransactProductCatalog.
        /// </summary>
        private quaveTia.Common.Data.ExDataTable m_UserProductCatalogTable;

        private Albelia.BizPlatform.Client.IBizPlatform m_BizPlatform;

        /// <summary>
        /// Reassigned on every Login attempt, before the dialog runs.
        /// </summary>
        private string m_DefaultBrandID = String.Empty;

        #endregion

        #region IBelreviaApplication 成员

        /// <summary>
        /// 获取表中第一行的品牌ID
        /// </summary>
        /// <returns></returns>
        public string GetBrandID(DataTable ATable)
        {
            // Returns the first row's m_brand_id as text, or an empty string for a null or empty
            // table; the column lookup throws if the table has no m_brand_id column.
            string brandID = String.Empty;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow dr = ATable.Rows[0];

                brandID = dr["m_brand_id"].ToString();
            }
            return brandID;
        }

        #endregion

        /// <summary>
        /// True after a successful Login; Login returns it.
        /// </summary>
        private bool m_IsLogin = false;

        /// <summary>
        /// True once base.Logout has returned true.
        /// </summary>
        private bool m_IsLoginOut = false;

        #region IBelreviaApplication 成员


        public void Open(string ABrandID)
        {
        }

        /// <summary>
        /// 获取品牌个数
        /// </summary>
        /// <returns></returns>
        public int BrandCount
        {
            get
            {
                // Zero until Login has found the activated-brand table.
                if (this.m_UserActivateBrand != null)
                {
                    return m_UserActivateBrand.Rows.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 获取品牌信息（目前返回空串）
        /// </summary>
        /// <returns></returns>
        public string GetBrandInfos()
        {
            return String.Empty;
        }

        /// <summary>
        /// 将品牌表转xml
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private String CreateXMLStringByTable(DataTable ATable)
        {
            // Builds a BrandInfos element with one Brand element per row, taking id and name
            // attributes from the m_brand_id and m_brand_name columns matched by
            // CCommonOperation.SameText. Other columns and DBNull values are skipped. With no
            // rows, no elements are written.
            String rtnXmlString = String.Empty;

            System.IO.MemoryStream xmlStream = new System.IO.MemoryStream();
            xmlStream.Position = 0;
            XmlWriter xw = XmlWriter.Create(xmlStream);

            xw.Flush();
            if (ATable.Rows.Count > 0)
            {
                //初始化XML-root
                xw.WriteStartElement("BrandInfos");
                //某基本资料个数循环
                for (int i = 0; i < ATable.Rows.Count; i++)
                {
                    //写入节点
                    xw.WriteStartElement("Brand");
                    DataRow ItemRow = ATable.Rows[i];
                    for (int k = 0; k < ATable.Columns.Count; k++)
                    {
                        // Reads the Current version of each value, so a row without a current
                        // version, such as a deleted row, throws here.
                        if (!Convert.IsDBNull(ItemRow[k, DataRowVersion.Current]))
                        {
                            if (CCommonOperation.SameText(ATable.Columns[k].ColumnName, "m_brand_id"))
                            {
                                xw.WriteAttributeString("id", ItemRow[k, DataRowVersion.Current].ToString());
                            }
                            else if (CCommonOperation.SameText(ATable.Columns[k].ColumnName, "m_brand_name"))
                            {
                                xw.WriteAttributeString("name", ItemRow[k, DataRowVersion.Current].ToString());
                            }
                        }
                    }
                    xw.WriteEndElement();
                }
                // Close flushes the writer's buffered output into the stream, so ToArray below
                // sees the whole document.
                xw.WriteEndElement();
                //去掉缓存数据
                xw.Close();
            }
            //返回数据
            byte[] bResultStream = xmlStream.ToArray();
            // Decodes the stream bytes as UTF-8 to match XmlWriter.Create's default encoding.
            rtnXmlString = System.Text.Encoding.UTF8.GetString(bResultStream);
            rtnXmlString = rtnXmlString.Trim();

            return rtnXmlString;
        }
        #endregion
    }
    #endregion

    #region IBelreviaApplication

    /// <summary>
    /// 插件公共接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBelreviaApplication
    {        
        /// <summary>
        /// In the implementation this is the login name plus a daily hash and needs a successful
        /// Login first.
        /// </summary>
        string AccountsServerInfo { get; }        
        
        IBizPlatform BizPlatform { get; }
        
        string BizServerInfo { get; }

        string PartServerInfo { get; }
        
        /// <summary>
        /// Implementations return a cached success flag, so repeated calls after success do not
        /// prompt again.
        /// </summary>
        bool Login(string sKey);

        bool Logout();

        string GetLoginADURL();

        string GetIOSearchDlgADURl(string AKey);

        string GetMachineID();

        #region 取品牌信息接口
        /// <summary>
        /// Counts the rows of the activated-brand table from login, zero before it.
        /// </summary>
        int BrandCount{ get;}

        // 返回品牌XML
        String GetBrandInfos();
        #region
        // 打开指定品牌工单
        void Open(String ABrandID);
        #endregion

        #endregion
    }
    #endregion
}
