/*
 * Client-side wrapper for material resource queries by code, each returning its answer as a raw
 * byte array. Both queries share one IResQueryService found on first use. Each call exchanges
 * system data with the service: the data for the service type goes in by ref and is handed back
 * through TransactSysData in a finally block, even when the call throws.
 */
#region Using

using System;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

#endregion

namespace Albelia.PartPlatform.Client.PartService
{
    public class CResClientService : CBasePartServer
    {
      
        private IResQueryService m_QuerySvc = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CResClientService(ISysConfigRole ASysConfigRole, string ABrandID)
            :base(ASysConfigRole,(IDataAccess)null)
        {
            // The brand is set after the base constructor, which receives only the role and a null
            // data service.
            this.m_BrandID = ABrandID;
        }

        private Type QueryObjectType
        {
            get
            {
                return typeof(IResQueryService);
            }
        }

        private IResQueryService FindService()
        {
            if (m_QuerySvc == null)
            {
                // A null result leaves the field null, so the lookup is tried again on the next
                // call.
                m_QuerySvc = (IResQueryService)GetServiceObject(QueryObjectType);
            }
            return m_QuerySvc;
        }
  
        public byte[] QueryMatchMaterials(string ACode)
        {
            // The result stays null when no service is found or when the query throws; exceptions
            // go to ErrorTransact.
            byte[] lResultSet = null;
            IResQueryService lSvc = FindService();
            if (lSvc != null)
            {
                // The error object is fetched only once a service exists.
                IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] lData = GetSysData(QueryObjectType);
                try
                {
                    lResultSet = lSvc.QueryMatchMaterials(ACode, ref lData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lData);
                }
            }
            return lResultSet;
        }
        
        public byte[] QueryMaterialsByCode(string ACode)
        {
            byte[] lResultSet = null;
            IResQueryService lSvc = FindService();
            if (lSvc != null)
            {
                IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] lData = GetSysData(QueryObjectType);
                try
                {
                    lResultSet = lSvc.QueryMaterialsByCode(ACode, ref lData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lData);
                }
            }
            return lResultSet;
        }
    }
}
