/*
 * Fetches a web registration URL and loads a web catalog dataset, using service proxies created
 * against the first server returned by FindRemoteLoginServer. LoadWebCatalog stores the caller's
 * callback and first tries the cached WebCatalog.ycf in a Common folder beside the platform path.
 * When that file is read, it hands a refresh to CWebCatalogWorkThread, whose completion goes to
 * OnLoadCatalogCompleted; that method rewrites the cache and passes the raw bytes to the stored
 * callback. When no cache is read, the catalog is fetched from the server and written to the
 * cache. Both proxies are created once and kept in fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 注册服务器
    /// </summary>
    public class CRemoteMessageService : CBaseClientManager
    {
        /// <summary>
        /// Static, so every instance shares one lock; it keeps OnLoadCatalogCompleted calls from
        /// writing the cache file at the same time.
        /// </summary>
        private static readonly object m_Obj = new object();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRemoteMessageService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // Registers the network-failure text under MessageKey.NetError when the object is
            // built.
            Initialize();
        }

        private void Initialize()
        {
            RegisterMessage(MessageKey.NetError, "网络故障，请检查网络！");
        }

        private struct MessageKey
        {
            internal const string NetError = "NetError";
        }

        /// <summary>
        /// Stays null while no remote server is listed, so each later call tries discovery again
        /// instead of caching the failure.
        /// </summary>
        private IAssociatorLoginService m_Svc;
        private IWebCatalogQueryService m_WebCatalogSvc;
        private CWebCatalogWorkThread m_WorkThread;
        /// <summary>
        /// Set by LoadWebCatalog and read by OnLoadCatalogCompleted; each LoadWebCatalog call
        /// replaces the previous callback.
        /// </summary>
        private LoadCatalogSinkEvent m_CallBack;

        /// <summary>
        /// 检查可用的服务
        /// </summary>
        /// <returns></returns>
        private IAssociatorLoginService FindLoginService()
        {
            if (m_Svc == null)
            {
                CRemoteServerInfo aRemoteServerInfo = null;
                List<CRemoteServerInfo> aRemoteServerInfoList = ((IServerList)AppRole).FindRemoteLoginServer();
                // Only the first listed server is used; an empty list leaves the proxy null and
                // the caller gets null.
                if (aRemoteServerInfoList.Count > 0)
                {
                    aRemoteServerInfo = aRemoteServerInfoList[0];
                }

                if (aRemoteServerInfo != null)
                {
                    string ServerURL = GetServerURL(aRemoteServerInfo);
                    m_Svc = (IAssociatorLoginService)CreatorRemoteObject(typeof(IAssociatorLoginService), ServerURL);
                }
            }

            return m_Svc;
        }

        private IWebCatalogQueryService FindWebCatalogService()
        {
            if (m_WebCatalogSvc == null)
            {
                CRemoteServerInfo aRemoteServerInfo = null;
                // Takes the same login-server list as FindLoginService, so both proxies are built
                // from the same server URL.
                List<CRemoteServerInfo> aRemoteServerInfoList = ((IServerList)AppRole).FindRemoteLoginServer();
                if (aRemoteServerInfoList.Count > 0)
                {
                    aRemoteServerInfo = aRemoteServerInfoList[0];
                }

                if (aRemoteServerInfo != null)
                {
                    string ServerURL = GetServerURL(aRemoteServerInfo);
                    m_WebCatalogSvc = (IWebCatalogQueryService)CreatorRemoteObject(typeof(IWebCatalogQueryService), ServerURL);
                }
            }

            return m_WebCatalogSvc;
        }

        public string GetWebRegisterURL()
        {
            string Result = string.Empty;
            try
            {
                IAssociatorLoginService svc = FindLoginService();
                if (svc != null)
                {
                    // The error object is prepared before the remote call so ErrorTransact can
                    // record a failure in it; on failure the empty string is returned.
                    IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                    try
                    {
                        Result = svc.GetAssociatorRegistURL();
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref ErrorMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the remote call, such as proxy creation; logging is
                // switched on before writing the message.
                m_IsOutputLog = true;
                WriteErrorLog(ex.Message);
            }

            return Result;
        }

        private string GetCommonFilePath()
        {
            string aCommonFilePath = string.Empty;
            string PartPlatformPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
            // The Common folder is a sibling of the platform folder: for a platform path
            // C:\App\Platform the cache becomes C:\App\Common\WebCatalog.ycf.
            string WorkingPath = Directory.GetParent(PartPlatformPath).FullName + @"\Common";
            if (!Directory.Exists(WorkingPath))
            {
                Directory.CreateDirectory(WorkingPath);
            }

            aCommonFilePath = Path.Combine(WorkingPath, "WebCatalog.ycf");
            return aCommonFilePath;
        }
        private quaveTia.Common.Data.ExDataSet LoadLocalWebCatalog()
        {
            quaveTia.Common.Data.ExDataSet aExDataSet = null;
            string aCommonFilePath = GetCommonFilePath();

            if (File.Exists(aCommonFilePath))
            {
                try
                {
                    aExDataSet = new ExDataSet();
                    // ReadSchema matches the WriteSchema used when the cache is saved, so column
                    // types survive the round trip.
                    aExDataSet.ReadXml(aCommonFilePath, System.Data.XmlReadMode.ReadSchema);

                    // After a successful local read, a server refresh is handed to the worker; its
                    // result comes back through OnLoadCatalogCompleted.
                    m_WorkThread = new CWebCatalogWorkThread(m_SysConfigRole);
                    m_WorkThread.BeginLoadWebCatalog(m_UserInfo, OnLoadCatalogCompleted);
                }
                catch (Exception)
                {
                    // An unreadable cache file is deleted so it is not read again.
                    File.Delete(aCommonFilePath);
                }
            }

            return aExDataSet;
        }

        private quaveTia.Common.Data.ExDataSet LoadServerWebCatalog()
        {
            quaveTia.Common.Data.ExDataSet aExDataSet = null;
            IWebCatalogQueryService svc = FindWebCatalogService();
            if (svc != null)
            {
                byte[] CertificatedData = GetSysData(typeof(IWebCatalogQueryService));

                svc.Nothing();
                byte[] aData = svc.Load(ref CertificatedData);
                if (aData != null)
                {
                    // The server bytes are decoded and saved with their schema so the next
                    // LoadLocalWebCatalog can read them.
                    aExDataSet = ExDataSet.SetData(aData);

                    string SaveFileName = GetCommonFilePath();
                    aExDataSet.WriteXml(SaveFileName, System.Data.XmlWriteMode.WriteSchema);
                }
            }

            return aExDataSet;
        }

        public quaveTia.Common.Data.ExDataSet LoadWebCatalog(LoadCatalogSinkEvent ACallBack)
        {
            // Stored before loading because the refresh started by LoadLocalWebCatalog reports
            // back through this callback.
            m_CallBack = ACallBack;
            quaveTia.Common.Data.ExDataSet aExDataSet = null;
            GetErrorObj(ref m_ErrorObj);
            try
            {
                string OldCommonFilePath = GetCommonFilePath();
                // Deletes a Common.ycf file in the same folder as the catalog cache.
                OldCommonFilePath = Path.Combine(Path.GetDirectoryName(OldCommonFilePath), "Common.ycf");
                if (File.Exists(OldCommonFilePath))
                {
                    File.Delete(OldCommonFilePath);
                }
                // The server is asked synchronously only when no local dataset was returned.
                aExDataSet = LoadLocalWebCatalog();
                if (aExDataSet == null)
                {
                    aExDataSet = LoadServerWebCatalog();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the method returns whatever dataset was obtained,
                // possibly null.
                m_IsOutputLog = true;
                WriteErrorLog(ex.Message);
            }

            return aExDataSet;
        }

        /// <summary>
        /// Asks the server for one catalog entry by key; the result is not written to the cache.
        /// </summary>
        public quaveTia.Common.Data.ExDataSet GetWebCatalogByKey(string AKey)
        {
            quaveTia.Common.Data.ExDataSet aExDataSet = null;
            try
            {
                IWebCatalogQueryService svc = FindWebCatalogService();
                if (svc != null)
                {
                    IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                    try
                    {
                        byte[] CertificatedData = GetSysData(typeof(IWebCatalogQueryService));
                        byte[] aData = svc.GetWebCatalog(AKey, ref CertificatedData);
                        if (aData != null)
                        {
                            aExDataSet = ExDataSet.SetData(aData);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorTransact(ex, ref ErrorMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                m_IsOutputLog = true;
                WriteErrorLog(ex.Message);
            }

            return aExDataSet;
        }

        public virtual void OnLoadCatalogCompleted(bool AIsOk, byte[] AServerInfo)
        {
            lock (m_Obj)
            {
                ExDataSet aExDataSet = ExDataSet.SetData(AServerInfo);
                // AIsOk is not consulted; only a decoded dataset with at least one table
                // overwrites the cache, so other responses leave the previous file in place.
                if (aExDataSet != null && aExDataSet.Tables.Count > 0)
                {
                    string SaveFileName = GetCommonFilePath();
                    aExDataSet.WriteXml(SaveFileName, System.Data.XmlWriteMode.WriteSchema);
                }

                if (m_CallBack != null)
                {
                    // The callback always receives the raw bytes, including when nothing was
                    // saved.
                    m_CallBack(AServerInfo);
                }
            }
        }
    }
}
