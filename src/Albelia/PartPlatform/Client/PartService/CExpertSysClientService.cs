/*
 * Runs expert-system rule matching for one brand on the remote SolreVioSystemNavigatorService.
 * FindService looks the service up once and keeps it for later calls. Both match methods share one
 * sequence: reset SpareFact, prepare APartDefineInfo, get the remote user's passport and call the
 * service. A finally block then stores the returned passport and passes the deserialized error to
 * ErrorTransact, and only after that are the result bytes loaded into SpareFact.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// 专家系统客户端服务
    /// </summary>
    public class CExpertSysClientService : CBasePartServer
    {
        /// <summary>
        /// m_BrandID is sent with every match call.
        /// </summary>
        public CExpertSysClientService(ISysConfigRole ASysConfigRole, string ABrandID)
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
        }

        //当配置有多个PartPlatformSeriser时，只找第一个
        SolreVioSystemNavigatorService m_RemoteNavigatorSvc;
        SolreVioSystemNavigatorService FindService()
        {
            // Only a found service is kept, so the lookup repeats on later calls for as long as it
            // returns null.
            if (m_RemoteNavigatorSvc == null)
                m_RemoteNavigatorSvc = GetServiceObject(typeof(SolreVioSystemNavigatorService)) as SolreVioSystemNavigatorService;
            return m_RemoteNavigatorSvc;
        }
        #region auto genratate code
        public void MatchRuleV1(String AFacts, out ExDataTable SpareFact, ref ExDataTable APartDefineInfo, bool AIgnoreUnknowFact)
               
   
        {
            // Assigned first so the out parameter is set even when no service is found; in that
            // case APartDefineInfo is left untouched.
            SpareFact = null;
            SolreVioSystemNavigatorService service = FindService();
            if (service != null)
            {
                SpareFact = null;
                // Once a service is found, APartDefineInfo is non-null and empty whatever the
                // caller passed in.
                if (APartDefineInfo == null)
                    APartDefineInfo = new ExDataTable("APartDefineInfo");
                else
                    APartDefineInfo.Clear();

                Type type = typeof(SolreVioSystemNavigatorService);
                IUserInfo user = GetRemoteUser(type);
                IErrorMsg errMsg;
                byte[] passport = GetPassport(user);
                byte[] errObj = null;
                byte[] vResult;
                // The finally block stores the passport handed back by ref and processes the error
                // even when the remote call throws.
                try
                {
                    vResult = service.MatchRuleV1(ref passport, m_BrandID  , AFacts   , AIgnoreUnknowFact   , out errObj);
                }
                finally
                {
                    SetPassport(user, passport);
                    errMsg = quaveTia.Common.CCommonOperation.DeserializeErrorObj(errObj);
                    ErrorTransact(errMsg);
                    
                }
                
                #region 反序列化结果数据
            // A null result leaves SpareFact null; otherwise the bytes are loaded into a new table
            // through Vdata.
            if ( vResult != null)
            {
                SpareFact=new ExDataTable("Temp_SpareFact" );
                SpareFact.Vdata=vResult;
            }
            
            #endregion
            }
        }
        #endregion

        public void MatchRuleRangeV1(List<String> ARestrictPartDefineIDList, String AFacts, out ExDataTable SpareFact, ref ExDataTable APartDefineInfo, bool AIgnoreUnknowFact)

        {
            SpareFact = null;
            SolreVioSystemNavigatorService service = FindService();
            if (service != null)
            {
                if (APartDefineInfo == null)
                    APartDefineInfo = new ExDataTable("APartDefineInfo");
                else
                    APartDefineInfo.Clear();

                Type type = typeof(SolreVioSystemNavigatorService);
                IUserInfo user = GetRemoteUser(type);
                IErrorMsg errMsg;
                byte[] passport = GetPassport(user);
                byte[] errObj = null;
                SpareFact = null;
                
                byte[] vResult ;
                try
                {
                    // Follows MatchRuleV1, except that ARestrictPartDefineIDList is passed to the
                    // service and the result table is named SpareFact.
                    vResult = service.MatchRuleRangeV1(ref passport, m_BrandID, ARestrictPartDefineIDList, AFacts, AIgnoreUnknowFact, out errObj);
                }
                finally
                {
                    SetPassport(user, passport);
                    errMsg = quaveTia.Common.CCommonOperation.DeserializeErrorObj(errObj);
                    ErrorTransact(errMsg);
                 
                }

                #region 反序列化返回数据
                if ( vResult != null )
                {
                    SpareFact=new ExDataTable("SpareFact" );
                    SpareFact.Vdata=vResult;

                }
                #endregion
            }
        }
    }

}
