/*
 * Manages part definitions for one brand by keeping an in-memory list, m_List, in front of an
 * IPartDefineService that FindService creates and initializes on first use. Lookups by ID or code
 * check that list first; only on a miss do they ask the service, wrap the entity in a CPartDefine
 * and, when m_IsEnableCache is true, add it. ID lookups also load the prototype chain. Add and
 * both Remove overloads change the list only after the service reports success, and most service
 * calls write into the shared m_ErrorObj, which is then passed to CheckError.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 部件定义管理
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDefineManager : CBaseManagerEx, IPartDefineManager
    {
        /// <summary>
        /// 用于存储当前功能提供的服务接口
        /// </summary>
        private IPartDefineService m_PartDefineService = null;
        /// <summary>
        /// 形状服务接口
        /// </summary>
        protected IPartShapeDefineService m_ShapeServ;
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPartDefineManager(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, IPartShapeDefineService AShapeServ, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            this.m_BrandID = ABrandID;
            this.m_UserInfo = AUserInfo;
            // The shape service stored here is passed into every CPartDefine that this manager
            // creates, and the shape table updates call it directly.
            this.m_ShapeServ = AShapeServ;
            this.ErrorTransact(this.m_ErrorObj);
        }

        /// <summary>
        /// 服务实例对象
        /// </summary>
        protected IPartDefineService Svc
        {
            get
            {
                // Reading this property goes through FindService, so the first read may create and
                // initialize the service.
                return this.FindService();
            }
        }

        /// <summary>
        /// UpdatePartDefineSort casts this to CPartTemplateManager and calls it after a successful
        /// sort change, so it must be set to that type before such a call.
        /// </summary>
        private IPartTemplateManager m_PartTemplateManager;
        /// <summary>
        /// 部件模板管理
        /// </summary>
        public IPartTemplateManager PartTemplateManager
        {
            get { return m_PartTemplateManager; }
            set { m_PartTemplateManager = value; }
        }

        /// <summary>
        /// 获取部件定义服务
        /// </summary>
        /// <returns></returns>
        protected IPartDefineService FindService()
        {
            // The service is resolved once and then reused; if the lookup returns null the field
            // stays null, so the next call tries again.
            if (this.m_PartDefineService == null)
            {
                // The out parameter overwrites m_UserInfo, replacing the user given to the
                // constructor, and that user is what InitService and later SetDataInfo receive.
                this.m_PartDefineService = (IPartDefineService)GetServiceObject(typeof(IPartDefineService), null, out m_UserInfo);//这里调用父类CBaseManager的GetServiceObject()方法返回指定接口实例
                if (this.m_PartDefineService != null)
                {
                    this.m_PartDefineService.InitService(this.m_UserInfo, this.m_BrandID, this.m_DataSvc);
                }
            }
            return this.m_PartDefineService;
        }

        /// <summary>
        /// When false, no new definitions are added to m_List, but entries already there are still
        /// found by lookups and still removed by Remove.
        /// </summary>
        protected bool m_IsEnableCache = true;

        /// <summary>
        /// 增加部件定义
        /// </summary>
        /// <param name="APartDefSortID"></param>
        /// <param name="APartDefine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Add(string APartDefSortID, IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            bool vStatus = false;
            // User info and data access are attached before the entity is taken, so the definition
            // is bound to this manager's context.
            this.SetDataInfo((CPartDefine)APartDefine);
            CPartDefineEntity vEntity = ((CPartDefine)APartDefine).GetEntityItem();
            ((CPartDefine)APartDefine).SortID = APartDefSortID;
            IPartDefineService vServ = this.FindService();
            if (vServ != null)
            {
                vStatus = vServ.Add(APartDefSortID, vEntity, ref this.m_ErrorObj);
                // Only a successful add is cached, so a failed add leaves m_List as it was.
                if (vStatus && m_IsEnableCache)
                {
                    this.m_List.Add(APartDefine);
                }
                // CheckError runs whether or not the add succeeded; when no service is found,
                // nothing is checked and false is returned.
                base.CheckError(this.m_ErrorObj);
            }
            return vStatus;
        }

        /// <summary>
        /// 删除部件定义
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Remove(IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            CPartDefineEntity vEntity = ((CPartDefine)APartDefine).GetEntityItem();
            bool vStatus = false;
            IPartDefineService vServ = this.FindService();
            if (vServ != null)
            {
                vStatus = vServ.Remove(vEntity, ref this.m_ErrorObj);
                base.CheckError(this.m_ErrorObj);
                // The cache entry is dropped only after the service confirms the delete and after
                // CheckError has run.
                if (vStatus)
                {
                    this.CheckPartDefine(APartDefine);
                }

            }
            return vStatus;
        }

        /// <summary>
        /// Removes the given instance from m_List when present; an instance that is not cached is
        /// ignored.
        /// </summary>
        private void CheckPartDefine(IPartDefine APartDefine)
        {
            if (this.m_List.Contains(APartDefine))
            {
                this.m_List.Remove(APartDefine);
            }
        }

        /// <summary>
        /// 删除部件定义
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Remove(string ASortID, ref IErrorMsg AErrorObj)
        {
            bool vStatus = false;
            IPartDefineService vServ = this.FindService();
            if (vServ != null)
            {
                vStatus = vServ.Remove(ASortID, ref this.m_ErrorObj);
                base.CheckError(this.m_ErrorObj);
                if (vStatus)
                {
                    //删除缓存列表部件
                    for (int i = 0; i < m_List.Count; i++)
                    {
                        CPartDefine vPartDef = (CPartDefine)m_List[i];
                        if (vPartDef.SortID.Equals(ASortID, StringComparison.OrdinalIgnoreCase))
                        {
                            m_List.Remove(vPartDef);
                            // Stepping back one index is needed because removal shifts the next
                            // item into the current slot; without it, adjacent matches would be
                            // skipped.
                            i--;
                        }
                    }
                }
            }
            return vStatus;
        }

        /// <summary>
        /// 保存部件定义
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Save(IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            CPartDefineEntity vEntity = ((CPartDefine)APartDefine).GetEntityItem();
            bool vStatus = false;
            IPartDefineService vServ = this.FindService();
            if (vServ != null)
            {
                // Save calls only the service; m_List is not touched.
                vStatus = vServ.Save(vEntity, ref this.m_ErrorObj);
                base.CheckError(this.m_ErrorObj);
            }
            return vStatus;
        }

        /// <summary>
        /// 根据部件定义编码查找部件定义
        /// </summary>
        /// <param name="ACode"></param>
        /// <param name="p_ErrorObj"></param>
        /// <returns></returns>
        public virtual IPartDefine GetDefineByCode(string ACode, ref IErrorMsg p_ErrorObj)
        {
            CPartDefine vResultDefine = null;
            // A null or empty code returns null without calling the service.
            if (ACode != null && ACode != string.Empty)
            {
                bool vHave = false;
                foreach (CPartDefine vPartDefine in this.m_List)
                {
                    // The cache is searched with CodeEquals; the service is asked only when no
                    // cached definition matches.
                    if (vPartDefine.CodeEquals(ACode))
                    {
                        vHave = true;
                        vResultDefine = vPartDefine;
                        break;
                    }
                }
                if (!vHave)
                {
                    IPartDefineService vServ = this.FindService();
                    if (vServ != null)
                    {
                        CPartDefineEntity vEntity = vServ.GetDefineByCode(ACode, ref this.m_ErrorObj);
                        if (vEntity != null)
                        {
                            // Unlike GetDefine, this path does not resolve the Prototype of the
                            // loaded definition.
                            vResultDefine = this.CreatePartDefine(vEntity, ref p_ErrorObj);
                            if (m_IsEnableCache)
                            {
                                this.m_List.Add(vResultDefine);
                            }
                        }
                        base.CheckError(this.m_ErrorObj);
                    }
                }
            }
            return vResultDefine;
        }

        public virtual bool FindDefine(string AID, out IPartDefine ADefine)
        {
            // Uses the non-throwing mode, but an exception can still come out when a prototype
            // cannot be loaded, because the recursive lookup inside GetDefine uses the throwing
            // overload.
            ADefine = this.GetDefine(AID, ref this.m_ErrorObj, false);
            return (ADefine != null);
        }

        /// <summary>
        /// 根据查找ID查找部件定义对象
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="AErrorObj"></param>
        public virtual IPartDefine GetDefine(string AID, ref IErrorMsg AErrorObj)
        {
            // Throwing variant: a non-empty ID that cannot be resolved raises an exception.
            return this.GetDefine(AID, ref AErrorObj, true);
        }



        /// <summary>
        /// 根据查找ID查找部件定义对象
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="AErrorObj"></param>
        public virtual IPartDefine GetDefine(string AID, ref IErrorMsg AErrorObj, bool ARaiseExcpetion)
        {
            CPartDefine vResultDefine = null;
            // A null or empty ID returns null and never throws, even when ARaiseExcpetion is true.
            if (!String.IsNullOrEmpty(AID))
            {
                bool vHave = false;
                foreach (CPartDefine vPartDefine in this.m_List)
                {
                    if (vPartDefine.IdEquals(AID))
                    {
                        vHave = true;
                        vResultDefine = vPartDefine;
                        break;
                    }
                }
                if (!vHave)
                {
                    IPartDefineService vServ = this.FindService();
                    if (vServ != null)
                    {
                        CPartDefineEntity vEntity = vServ.GetDefine(AID, ref AErrorObj);
                        if (vEntity != null)
                        {
                            vResultDefine = this.CreatePartDefine(vEntity, ref AErrorObj);
                            // The definition is cached before its prototype is looked up, so if
                            // the recursion reaches this ID again it is found in m_List instead of
                            // being loaded again.
                            if (m_IsEnableCache)
                            {
                                this.m_List.Add(vResultDefine);
                            }
                            if (!string.IsNullOrEmpty(vEntity.PrototypeID))
                            {
                                try
                                {
                                    // Example: D1 has PrototypeID P1 and P1 has none.
                                    // GetDefine(D1) loads D1, then GetDefine(P1) loads P1 and
                                    // stops, and D1.Prototype is set to P1.
                                    vResultDefine.Prototype = this.GetDefine(vEntity.PrototypeID, ref AErrorObj);//递归往上找父，直到没有父，类型信息由CPartDefine的Type属性保证
                                }
                                catch (Exception ex)
                                {
                                    // Only the message of the inner failure is carried into the
                                    // new exception, after a text naming this definition, and the
                                    // whole string goes through GetLocalString.
                                    throw new Exception(GetLocalString(string.Format("无法找到部件定义({0})的元类型：", vResultDefine.Name) + ex.Message));
                                }

                            }

                        }
                        base.CheckError(this.m_ErrorObj);
                    }
                }
                // Reached when the ID was neither cached nor returned by the service, and also
                // when no service was found.
                if (vResultDefine == null)
                {
                    if (ARaiseExcpetion)
                    {
                        throw new Exception(GetLocalString("找不到部件定义：" + AID));
                    }
                }
            }
            return vResultDefine;
        }

        internal void SetDataInfo(CPartDefine APartDefine)
        {
            APartDefine.SetDataInfo(this.m_UserInfo, this.m_DataSvc);
        }

        /// <summary>
        /// 部件定义列表
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public IPartDefine[] GetList(string ASortID, ref IErrorMsg AErrorObj)
        {
            // The service supplies the entities of one sort, but each is turned into a definition
            // through GetDefine by ID, so cached instances are reused and prototypes are resolved.
            List<IPartDefine> vList = new List<IPartDefine>();
            try
            {
                IPartDefineService vServ = this.FindService();
                if (vServ != null)
                {
                    CPartDefineEntity[] vItems = vServ.GetList(ASortID, ref this.m_ErrorObj);
                    base.CheckError(this.m_ErrorObj);
                    if (vItems != null)
                    {

                        CPartDefine vItem = null;
                        for (int i = 0; i < vItems.Length; i++)
                        {
                            // GetDefine throws for an ID that cannot be loaded; the catch below
                            // then ends the whole loop and the definitions gathered so far are
                            // returned.
                            vItem = (CPartDefine)this.GetDefine(vItems[i].ID, ref this.m_ErrorObj);
                            if (vItem != null)
                            {
                                vList.Add(vItem);
                                // GetDefine has normally cached new definitions already, so the
                                // Contains test keeps the same instance from being added twice.
                                if (m_IsEnableCache && !this.m_List.Contains(vItem))
                                {
                                    this.m_List.Add(vItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded into AErrorObj and logged, so callers get a partial or
                // empty array rather than an exception.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj, m_IsOutputLog);
            }
            return vList.ToArray();
        }

        /// <summary>
        /// 刷新部件定义列表
        /// </summary>
        public void Refresh()
        {
            if (this.m_List != null)
            {
                // After clearing, later lookups miss the cache and reload from the service.
                this.m_List.Clear();
            }
            this.m_IsLoaded = false;
        }


        protected CPartDefine FindPartDefine(string APartDefineID)
        {
            CPartDefine vResult = null;
            // Cache-only lookup by ID, ignoring case; a miss returns null and the service is never
            // called.
            foreach (CPartDefine vPartDefine in m_List)
            {
                if (vPartDefine.ID.Equals(APartDefineID, StringComparison.OrdinalIgnoreCase))
                {
                    vResult = vPartDefine;
                    break;
                }
            }
            return vResult;
        }



        public IPartDefine CreatePartDefine()
        {
            // The new definition is not cached; Add puts it into m_List only after the service
            // accepts it.
            CPartDefineEntity vDefineEntity = new CPartDefineEntity();
            vDefineEntity.BrandID = base.BrandID;
            return new CPartDefine(m_ShapeServ, vDefineEntity);
        }

        /// <summary>
        /// Factory used by both GetDefineByCode and GetDefine when wrapping a service entity; being
        /// virtual, a subclass can return a derived definition type.
        /// </summary>
        protected virtual CPartDefine CreatePartDefine(CPartDefineEntity AEntityObj, ref IErrorMsg AErrorObj)
        {
            return new CPartDefine(this.m_ShapeServ, AEntityObj);
        }

        public byte[] QueryPartDefineInfos(string ABrandID, List<string> APartDefineIDList)
        {
            byte[] vResultTable = null;
            IPartDefineService vDefineSrv = FindService();
            if (vDefineSrv != null)
            {
                // The service's byte array is returned unchanged, or null when no service is
                // found; CheckError runs in both cases.
                vResultTable = vDefineSrv.QueryPartDefineInfos(ABrandID, APartDefineIDList, ref m_ErrorObj);
            }
            base.CheckError(this.m_ErrorObj);
            return vResultTable;
        }

        public bool CheckIsClientPartDefineExist(string APartDefineID, long ATimeStamp)
        {
            bool bResult = false;//不存在
            IPartDefineService vDefineSrv = FindService();
            if (vDefineSrv != null)
            {
                // With no service this reports false, the same answer as a definition that does
                // not exist on the client.
                bResult = vDefineSrv.CheckIsClientPartDefineExist(APartDefineID, ATimeStamp);
            }
            return bResult;
        }

        /// <summary>
        /// 回退部件定义
        /// </summary>
        /// <param name="APartDefineIDList"></param>
        public void RollBackPartDefineTable(List<string> APartDefineIDList)
        {
            IPartDefineService vDefineSrv = FindService();
            if (vDefineSrv != null)
            {
                vDefineSrv.RollBackPartDefineTable(APartDefineIDList);
            }
        }


        public bool UpdateClientPartDefineByDateTable(ExDataTable APartDefineDataTable)
        {
            bool bResult = false;
            IPartDefineService vDefineSvc = FindService();
            if (vDefineSvc != null)
            {
                // Returns false when no service is found, as do the other table update
                // pass-throughs here.
                bResult = vDefineSvc.UpdateClientPartDefineByDateTable(APartDefineDataTable);
            }
            return bResult;
        }

        public bool UpdateClientPartStructDataByDataTable(ExDataTable APartStuctTable)
        {
            bool bResult = false;
            IPartDefineService vDefineSvc = FindService();
            if (vDefineSvc != null)
            {
                bResult = vDefineSvc.UpdateClientPartStructDataByDataTable(APartStuctTable);
            }
            return bResult;
        }

        public bool UpdateClientShapeDefineByDataTable(ExDataTable AShapeDefineDataTable)
        {
            // The shape updates bypass FindService and use the shape service from the constructor.
            return this.m_ShapeServ.UpdateClientShapeDefineByDataTable(AShapeDefineDataTable);
        }

        public bool UpdateClientShapeDefineParamDefineByDataTable(ExDataTable AShapeDefineDataTable)
        {
            return this.m_ShapeServ.UpdateClientShapeDefineParamDefineByDataTable(AShapeDefineDataTable);
        }

        public byte[] QueryDefineInfos(string ABrandID, ExDataTable ASourceIDTable)
        {
            byte[] vResultData = null;
            byte[] vData = null;
            Type vServType = typeof(IPartDefineService);
            IUserInfo vUserInfo = GetRemoteUser(vServType);
            // A null table sends null source data to the service.
            byte[] vSouceData = ASourceIDTable == null ? null : ASourceIDTable.Vdata;
            // For the two remote app types, the passport for the service type is added to
            // DataWrapSvc and its bytes are sent; otherwise vData stays null.
            if (this.m_SysConfigRole.AppRole.AppType == EAppType.App_ExeLocalRemoteServ ||
                this.m_SysConfigRole.AppRole.AppType == EAppType.App_ExeRemote)//如果是：Web，远程wcf或RemoteObj则把Passport序列化作为参数调用远程方法
            {
                this.DataWrapSvc.AddPassport(this.GetPassport(vServType));
                vData = this.DataWrapSvc.Vdata;
            }
            try
            {
                IPartDefineService vServ = FindService();
                if (vServ != null)
                {
                    vResultData = vServ.QueryDefineInfos(ABrandID, vSouceData, ref vData);
                }
            }
            finally
            {
                // Runs even if the call throws: the returned bytes go back into DataWrapSvc, the
                // user's passport is refreshed from them, and any returned error object is
                // transacted.
                this.DataWrapSvc.Vdata = vData;
                this.SetPassport(vUserInfo, this.DataWrapSvc.GetPassport());//设置用户Passport
                this.ErrorTransact(this.DataWrapSvc.GetErrorObj());
            }
            return vResultData;
        }

        /// <summary>
        /// 修改部件定义的分类
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <param name="AOldSortID"></param>
        /// <param name="ANewSortID"></param>
        /// <returns></returns>
        public bool UpdatePartDefineSort(IPartDefine APartDefine, string AOldSortID, string ANewSortID)
        {
            bool vResult = false;
            IErrorMsg vResultError = GetErrorObj(ref m_ErrorObj);
            Type vServType = typeof(IPartDefineService);
            // The system data for this service type is passed by ref so the service can return
            // data in it, which the finally block hands to TransactSysData.
            byte[] vSysData = base.GetSysData(vServType);
            try
            {
                IPartDefineService vServ = this.FindService();
                if (vServ != null)
                {
                    vResult = vServ.UpdatePartDefineSort(this.m_BrandID, APartDefine.ID, AOldSortID, ANewSortID, ref vSysData);
                    // Only on success are the object's SortID and the template manager updated,
                    // keeping both in step with the service.
                    if (vResult)
                    {
                        ((CPartDefine)APartDefine).SortID = ANewSortID;
                        ((CPartTemplateManager)m_PartTemplateManager).UpdatePartDefineSort((CPartDefine)APartDefine);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are routed into the error object instead of propagating, so the
                // method returns false.
                this.ErrorTransact(ex, ref vResultError);
            }
            finally
            {
                this.TransactSysData(vServType, vSysData);//设置返回值:回传服务要返回的系统级别的数据(如：服务返回的错误消息对象，服务返回的PassportBLL的序列化字节数组)
            }
            return vResult;
        }
    }
}
