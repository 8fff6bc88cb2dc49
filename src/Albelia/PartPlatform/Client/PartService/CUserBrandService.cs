/*
 * Client wrapper for the remote user-brand and material-colour services, each looked up lazily
 * through GetServiceObject and cached. Every remote call follows one pattern: get the remote user
 * for the interface, get its passport, pass it by ref to the service, then in finally store the
 * passport back and deserialize and report the error data, so that step runs even when the call
 * throws. SyncMaterialColor chains two calls, querying colour data from the colour service and
 * pushing it to the brand service. GetDataSvc and GetBrandList work through a data-access service
 * for CustomerBrand instead.
 */
using System;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CUserBrandService : CBasePartServer
    {
        private IUserBrandService m_UserBrandSvc;
        private IUserMaterialColorService m_UserMaterialColorSvc;
        public CUserBrandService()
            : base()
        { }

        /// <summary>
        /// Sets the base fields, then looks up the brand service at once; the colour service is
        /// looked up only when first needed.
        /// </summary>
        public CUserBrandService(string ABrandID, ISysConfigRole ASysConfigRole)
            : base()
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            this.FindUserBrandService();
        }


        /// <summary>
        /// Keeps the first non-null result; a null lookup is retried on the next call.
        /// </summary>
        private IUserBrandService FindUserBrandService()
        {
            if (this.m_UserBrandSvc == null)
            {
                m_UserBrandSvc = (IUserBrandService)GetServiceObject(typeof(IUserBrandService));
            }
            return m_UserBrandSvc;
        }

        private IUserMaterialColorService FindColorService()
        {
            if (this.m_UserMaterialColorSvc == null)
            {
                m_UserMaterialColorSvc = (IUserMaterialColorService)GetServiceObject(typeof(IUserMaterialColorService));
            }
            return m_UserMaterialColorSvc;
        }
        /// <summary>
        /// Returns null when the service is not found or the call returns nothing.
        /// </summary>
        public byte[] GetMaterialColorList()
        {
            byte[] lResult = null;
            IUserBrandService lService = this.FindUserBrandService();
            if (lService != null)
            {
                CErrorMsg lErrObj;
                Type lInterfaceType = typeof(IUserBrandService);
                IUserInfo lUserInfo;
                byte[] lPassPort;
                byte[] lErrObjData;
                lUserInfo = this.GetRemoteUser(lInterfaceType);
                lPassPort = this.GetPassport(lUserInfo);
                lErrObjData = null;
                try
                {
                    lResult = lService.GetMaterialColorList(ref lPassPort, out lErrObjData);
                }
                finally
                {
                    this.SetPassport(lUserInfo, lPassPort);
                    lErrObj = CCommonOperation.DeserializeErrorObj(lErrObjData);
                    ErrorTransact(lErrObj);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Returns false when either service is missing, the query returns no data or the sync
        /// reports false.
        /// </summary>
        public bool SyncMaterialColor()
        {
            bool lResult = false;
            IUserMaterialColorService lSrv = this.FindColorService();
            if (lSrv != null)
            {
                CErrorMsg lErrObj;
                Type lInterfaceType = typeof(IUserMaterialColorService);
                IUserInfo lUserInfo;
                byte[] lPassPort;
                byte[] lErrObjData;
                byte[] lUsrMaterialColorData;
                lUserInfo = this.GetRemoteUser(lInterfaceType);
                lPassPort = this.GetPassport(lUserInfo);
                lErrObjData = null;
                lUsrMaterialColorData = null;
                try
                {
                    lUsrMaterialColorData = lSrv.QueryUserMaterialColor(ref lPassPort, out lErrObjData);
                }
                finally
                {
                    this.SetPassport(lUserInfo, lPassPort);
                    lErrObj = CCommonOperation.DeserializeErrorObj(lErrObjData);
                    ErrorTransact(lErrObj);
                }
                // The second call runs only when the query returned data, and it reuses lPassPort
                // as updated by the first call.
                if (lUsrMaterialColorData != null)
                {
                    try
                    {
                        IUserBrandService lBrandSrv = this.FindUserBrandService();
                        if (lBrandSrv != null)
                        {
                            lResult = lBrandSrv.SyncMaterialColor(ref lPassPort, lUsrMaterialColorData, out lErrObjData);
                        }
                    }
                    finally
                    {
                        this.SetPassport(lUserInfo, lPassPort);
                        lErrObj = CCommonOperation.DeserializeErrorObj(lErrObjData);
                        ErrorTransact(lErrObj);
                    }
                }
            }
            return lResult;
        }



        /// <summary>
        /// Builds a new manager on each call and keeps the resulting service in m_DataSvc.
        /// </summary>
        public IDataAccess GetDataSvc()
        {
            CPlatformDataSvcManager lSvcManager = new CPlatformDataSvcManager(this.m_SysConfigRole, "CustomerBrand");
            m_DataSvc = lSvcManager.GetDataSvc("CustomerBrand");
            return m_DataSvc;
        }

        /// <summary>
        /// Selects all columns of T_BrandList with an empty condition, reports the select's error,
        /// then stops the passed service before returning, so StopService writes to the same error
        /// object afterwards.
        /// </summary>
        public System.Data.DataTable GetBrandList(IDataAccess ADataSvc, ref IErrorMsg AErrorObj)
        {
            System.Data.DataTable lResult = null;
            ADataSvc.Select("T_BrandList", "*", "", out lResult, (System.Data.IDataParameter[])null, ref AErrorObj);
            this.ErrorTransact(AErrorObj);
            ADataSvc.StopService(ref AErrorObj);
            return lResult;
        }
    }

}
