/*
 * Reads the brand list from a remote price-brand service and returns it as a table.
 * QueryRemoteBrandList gets the context data for that service type, builds a proxy at the server's
 * address through GetBrandService, passes the context by ref to GetBrandList, and afterwards hands
 * back whatever context the call left.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.Application
{
    /// <summary>
    /// 读取远程品牌信息
    /// </summary>
    public class CRemoteBrandInfoManager : quaveTia.Client.Common.CBaseClientManager
    {
        private IBrandDownloadService m_BrandDownLoadSvc = null;

        /// <summary>
        /// The interface type is the key under which GetSysData and TransactSysData keep this
        /// call's context.
        /// </summary>
        private Type QueryObjType
        {
            get { return typeof(IPriceBrandInfoService); }
        }

        public CRemoteBrandInfoManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        private IPriceBrandInfoService GetBrandService(CRemoteServerInfo AServerInfo)
        {
            IPriceBrandInfoService Service = null;
            // No server info means no proxy, so the query returns null without calling out.
            if (AServerInfo == null)
            {
                return Service;
            }
            string uri = string.Format("{0}://{1}:{2}",
                AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);

            Service = (IPriceBrandInfoService)CreatorRemoteObject(typeof(IPriceBrandInfoService), uri);
            return Service;
        }

        /// <summary>
        /// The context is read before the proxy is made. It is handed back only when a proxy
        /// exists, and then also when the call throws.
        /// </summary>
        public ExDataTable QueryRemoteBrandList(CRemoteServerInfo AServerInfo)
        {
            ExDataTable lTable = null;
            byte[] LSysData = GetSysData(QueryObjType);
            IPriceBrandInfoService LSvr = GetBrandService(AServerInfo);
            if (LSvr != null)
            {
                try
                {
                    byte[] LData = LSvr.GetBrandList(ref LSysData);
                    // A null reply leaves the result null rather than an empty table.
                    if (LData != null)
                    {
                        lTable = ExDataTable.SetData(LData);
                    }
                }
                finally
                {
                    TransactSysData(QueryObjType, LSysData);
                }
            }
            return lTable;
        }
    }
}
