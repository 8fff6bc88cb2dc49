/*
 * Fetches product catalog data from a server-side IProductCatalogInfoServicesV2 and serves as an
 * IInitProc step during platform start-up. GetProductCatalogDataSet requests a passport, sends the
 * system data buffer with the query, passes the returned bytes to CProductCatalogDataFactoryV2
 * and, in the ProductShow app, saves them to a per-brand file. Every query pairs GetSysData with
 * TransactSysData in a finally block, so the buffer is returned even when the call throws. The
 * service object is found once and kept in a field. DoExecute wraps the brand load between
 * progress and success messages to the init manager.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using System.IO;


namespace Albelia.PartPlatform.Client.PartService
{
    //平台履行的加载产品目录的服务职责类
    public class CLoadProductCatalogServiceV2 : CBasePartServer, IInitProc
    {
        /// <summary>
        /// Set on the first successful lookup in FindService and reused afterwards.
        /// </summary>
        protected IProductCatalogInfoServicesV2 m_ProductCatalogDataServices = null;
        protected quaveTia.Common.IUserAccountsManager m_UserAccountManager = null;
        /// <summary>
        /// The last byte array returned by the service's AESEByte. It is refreshed by every
        /// net-version catalog load and by AESEByte.
        /// </summary>
        protected byte[] EncrptAES;
        protected bool m_IsDownloadBrand = false;
        public CLoadProductCatalogServiceV2(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
            m_UserAccountManager = m_SysConfigRole.UserAccountsManager;
        }
        //搜索类加载服务器服务对象列表
        protected virtual IProductCatalogInfoServicesV2 FindService()
        {
            // If the lookup returns null, the field stays null and the next call tries again.
            if (m_ProductCatalogDataServices == null)
            {
                m_ProductCatalogDataServices = (IProductCatalogInfoServicesV2)GetServiceObject(typeof(IProductCatalogInfoServicesV2));
            }
            return m_ProductCatalogDataServices;
        }
        
        //获取当前满足条件的产品目录数据信息
        public virtual bool GetProductCatalogDataSet(string ABrandID)
        {
            bool result = false;
            if (string.IsNullOrEmpty(ABrandID)) return result;
            this.GetErrorObj(ref m_ErrorObj);
            byte[] xmlData = null;
            // Outside the net version nothing is fetched and the method returns false.
            if (this.IsNetVersion())
            {
                IUserInfo lUserInfo = UserManager.FindRemoteUser(m_SysConfigRole);
                IProductCatalogInfoServicesV2 lservice = FindService();
                if (lservice != null)
                {
                    EncrptAES = lservice.AESEByte();
                    System.Type lType = typeof(IProductCatalogInfoServicesV2);
                    // The passport is requested before the query and freed in the finally block,
                    // so it is released whether the query succeeds or throws.
                    byte[] lPassport = UserManager.RequestServerPassport();
                    this.SetPassport(lUserInfo, lPassport);
                    byte[] lSysDataBuffer = this.GetSysData(lType);
                    try
                    {
                        xmlData = lservice.QueryProductCatalogDataSet(ABrandID, ref lSysDataBuffer);
                        //写入文件 ProductShow（设计器 ）
                        if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "ProductShow"))
                        {
                            // FileMode.Create replaces any earlier file for the brand. The
                            // subclass for the non-net version reads this same path.
                            string tempPath = Path.Combine(m_HelperContainer.SoftPathManger.GetAppPath("ProductShow"), "Temp");
                            if (!Directory.Exists(tempPath))
                            {
                                Directory.CreateDirectory(tempPath);
                            }
                            string DataPath = Path.Combine(tempPath, ABrandID + ".dat");
                            using (FileStream fs = new FileStream(DataPath, FileMode.Create, FileAccess.Write, FileShare.Write))
                            {
                                fs.Write(xmlData, 0, xmlData.Length);
                                fs.Flush();
                                fs.Close();
                            }
                        }
                        if (xmlData != null)
                        {
                            CProductCatalogDataFactoryV2.SetData(ABrandID, xmlData);
                            result = true;
                        }
                    }
                    catch (Exception lEx)
                    {
                        // An exception is reported through ErrorTransact and the method returns
                        // false. The finally block still frees the passport and hands the buffer
                        // back.
                        this.ErrorTransact(lEx);
                    }
                    finally
                    {
                        UserManager.FreeServerPassport();
                        this.TransactSysData(lType, lSysDataBuffer);
                    }
                }
            }
            return result;
        }
        //获取当前满足条件的产品目录数据信息
        public virtual ExDataTable QueryProductCatalog(string ABrandID)
        {
            // Unlike GetProductCatalogDataSet, this query does not check IsNetVersion or request a
            // passport. It returns null when no service is found, when the service returns no
            // data, or when the call throws.
            ExDataTable result = null;
            IProductCatalogInfoServicesV2 lservice = FindService();
            if (lservice != null)
            {
                System.Type lType = typeof(IProductCatalogInfoServicesV2);
                byte[] lSysDataBuffer = this.GetSysData(lType);
                try
                {
                    byte[] xmlData = lservice.QueryProductCatalog(ABrandID, ref lSysDataBuffer);
                    if (xmlData != null)
                    {
                        result = ExDataTable.SetData(xmlData);
                    }
                }
                catch (Exception lEx)
                {
                    this.ErrorTransact(lEx);
                }
                finally
                {
                    this.TransactSysData(lType, lSysDataBuffer);
                }
            }
            return result;
        }

        public virtual ExDataTable QueryProductCatalogForBelrevia(string ABrandID)
        {
            // Same flow as QueryProductCatalog, but against the Belrevia query of the server.
            ExDataTable result = null;
            IProductCatalogInfoServicesV2 lservice = FindService();
            if (lservice != null)
            {
                System.Type lType = typeof(IProductCatalogInfoServicesV2);
                byte[] lSysDataBuffer = this.GetSysData(lType);
                try
                {
                    byte[] xmlData = lservice.QueryProductCatalogForBelrevia(ABrandID, ref lSysDataBuffer);
                    if (xmlData != null)
                    {
                        result = ExDataTable.SetData(xmlData);
                    }
                }
                catch (Exception lEx)
                {
                    this.ErrorTransact(lEx);
                }
                finally
                {
                    this.TransactSysData(lType, lSysDataBuffer);
                }
            }
            return result;
        }

        /// <summary>
        /// If the service is missing or throws, EncrptAES keeps its previous value, which may be
        /// null, and that value is returned.
        /// </summary>
        public byte[] AESEByte()
        {
            try
            {
                IProductCatalogInfoServicesV2 lservice = FindService();
                if (lservice != null)
                {
                    EncrptAES = lservice.AESEByte();
                }
            }
            catch (Exception AEx)
            {
                string ss = AEx.Message;
            }
            return EncrptAES;
        }

        #region IInitProc 成员

        public void Cancel()
        {
        }

        public void DoExecute(byte[] AES)
        {
            string Caption = GetLocalString("初始化产品目录");
            string msg = GetLocalString("开始初始化");
            ((quaveTia.Client.Common.IPlatformInitManager)AppRole).WorkMsg(this, quaveTia.Client.Common.Status.iProgress, msg, Caption);
            // The catalog is loaded only when a brand ID has been set.
            if (!string.IsNullOrEmpty(this.m_BrandID))
            {
                this.GetProductCatalogDataSet(this.m_BrandID);
            }
            if (AES == null)
            {
                AES = EncrptAES;
            }
            msg = GetLocalString("初始化完成");
            ((quaveTia.Client.Common.IPlatformInitManager)AppRole).WorkMsg(this, quaveTia.Client.Common.Status.iSucceed, msg, Caption);
        }

        public string GetCaption()
        {
            return GetLocalString("初始化产品目录");
        }
        /// <summary>
        /// This method and GetOPKey return fixed values: an empty brand ID and emNone.
        /// </summary>
        public string GetBrandID()
        {
            return string.Empty;
        }
        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.emNone;
        }
        #endregion

        #region IInitProc 成员


        /// <summary>
        /// The explicit interface member exposes the inherited AppRole.
        /// </summary>
        quaveTia.Common.IAppRole IInitProc.AppRole
        {
            get { return AppRole; }
        }
        #endregion
    }
}
