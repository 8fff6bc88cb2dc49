/*
 * A client-side front that exposes three part services through one object: material colour sorts,
 * material colours and materials. Each interface region owns one lazily created inner service,
 * obtained from GetServiceObject and initialised with this object's brand and data service. Every
 * public member fetches that inner service and forwards the call unchanged. When no inner service
 * can be obtained, the call returns false, null or nothing, and the error object is left
 * untouched. Only QueryMaterColor adds system-data handling and exception capture around the
 * forwarded call.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// Because three interfaces share method names, members are told apart by parameter types. Add,
    /// Remove and Save each have three overloads, one per inner service.
    /// </summary>
    public class CMaterialColorService : CBasePartServer, IMaterialColorSortService, IMaterialColorService, IMaterialService
    {
        /// <summary>
        /// With this constructor the brand and data service come from the base class defaults.
        /// FindSortSvc, FindColorSvc and FindMaterialSvc pass whatever values they hold at first
        /// use.
        /// </summary>
        public CMaterialColorService()
        {
            //无参数的构造函数
        }

        /// <summary>
        /// Brand and data service given here are the values the inner services are later
        /// initialised with.
        /// </summary>
        public CMaterialColorService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            :base(ASysConfigRole, ABrandID, ADataSvc)
        {
            //有参数构造函数
        }

        #region   IMaterialColorSortService接口函数

        /// <summary>
        /// Cached inner sort service, created on first use by FindSortSvc and reused for the life
        /// of this object.
        /// </summary>
        private IMaterialColorSortService m_MaterialColorSortService;

        /// <summary>
        /// 查找物料颜色分拣服务接口模块
        /// </summary>
        /// <returns>物料颜色分拣服务接口</returns>
        private IMaterialColorSortService FindSortSvc()
        {
            // The cache is filled only by a non-null result. After a null, each later call tries
            // GetServiceObject again.
            if (m_MaterialColorSortService == null)
            {
                // The brand and data service current at first use are fixed into the service. A
                // null from GetServiceObject is returned to the caller.
                m_MaterialColorSortService = (IMaterialColorSortService)GetServiceObject(typeof(IMaterialColorSortService));           
                if (m_MaterialColorSortService != null)
                    m_MaterialColorSortService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_MaterialColorSortService;
        }

        /// <summary>
        /// 增加物料颜色分拣项
        /// </summary>
        /// <param name="AMaterialColorSortItem">库存物料</param>
        /// <returns>增加物料颜色分拣成功 - true，失败 - false</returns>
        public bool Add(CMaterialColorSortEntity AMaterialColorSortItem, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();          
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.Add(AMaterialColorSortItem, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 增加物料颜色
        /// </summary>
        /// <param name="ASortID">排序ID</param>
        /// <param name="AColor">物料颜色</param>
        /// <returns>增加物料颜色成功 - true，失败 - false</returns>
        public bool AddColor(string ASortID, CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            bool vRetVal = false;
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                vRetVal = vMaterialColorSortService.AddColor(ASortID, AColor, ref AErrorObj);
            }
            return vRetVal;
        }

        /// <summary>
        /// 得到物料颜色列表
        /// </summary>
        /// <param name="ASortID">排序ID</param>
        /// <returns>得到物料颜色列表</returns>
        public CMaterialColorEntity[] GetColorList(string ASortID, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();           
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.GetColorList(ASortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 获取所有顶层的物料颜色排序列表
        /// </summary>
        /// <returns>物料颜色排序列表</returns>
        public CMaterialColorSortEntity[] GetList(string AParentSortID, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.GetList(AParentSortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 获取一个物料的颜色
        /// </summary>
        /// <returns>物料颜色</returns>
        public CMaterialColorEntity GetMaterialColor(string ACode, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if(vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.GetMaterialColor(ACode, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 得到一个物料颜色排序
        /// </summary>
        /// <returns>物料颜色排序</returns>
        public CMaterialColorSortEntity GetMaterialColorSortItem(string AID, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.GetMaterialColorSortItem(AID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 删除物料排序
        /// </summary>
        /// <param name="ASortItem">排序项</param>
        /// <returns>删除成功 - true，失败  - false</returns>
        public bool Remove(CMaterialColorSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.Remove(ASortItem, ref AErrorObj);
            }
            return false;
        }
       
        /// <summary>
        /// 删除某个颜色
        /// </summary>
        /// <param name="AColor">颜色</param>
        /// <returns>删除成功 - true，失败 - false</returns>
        public bool RemoveColor(CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.RemoveColor(AColor, ref AErrorObj);
            }            
            return false;
        }

        /// <summary>
        /// 更新(添加)物料颜色排序
        /// </summary>
        /// <param name="AMaterialColorSort">物料颜色排列</param>
        /// <returns>操作成功 - true，失败 - false</returns>
        public bool Save(CMaterialColorSortEntity AMaterialColorSort, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.Save(AMaterialColorSort, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 更新或者增加物料颜色
        /// </summary>
        /// <param name="AMaterialColor">物料颜色</param>
        /// <returns>更新成功 - true，失败 - false</returns>
        public bool SaveColor(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.SaveColor(AMaterialColor, ref AErrorObj);
            }
            return false;
        }

        #endregion

        #region IMaterialColorService接口函数

        /// <summary>
        /// Cached inner colour service, created lazily by FindColorSvc in the same way as the sort
        /// service.
        /// </summary>
        private IMaterialColorService m_MaterialColorService;

        /// <summary>
        /// 获取物料颜色服务接口模块
        /// </summary>
        /// <returns>物料颜色服务接口模块</returns>
        private IMaterialColorService FindColorSvc()
        {
            // Brand and data service are read only here at first creation. Later changes to
            // m_BrandID or m_DataSvc do not reach the cached service.
            if (m_MaterialColorService == null)
            {
                m_MaterialColorService = (IMaterialColorService)GetServiceObject(typeof(IMaterialColorService));               
                if (m_MaterialColorService != null)
                    m_MaterialColorService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_MaterialColorService;
        }

        /// <summary>
        /// 增加物料颜色
        /// </summary>
        /// <param name="ASortID">物料排序ID</param>
        /// <param name="AMaterialColor">物料颜色</param>
        /// <returns>增加成功 - true，失败 - false</returns>
        public bool Add(string ASortID, CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.Add(ASortID, AMaterialColor, ref AErrorObj);
            }
            return false;
        }
        
        /// <summary>
        /// Reachable only through an IMaterialColorService reference. Calling GetList on this class
        /// directly uses the sort service instead.
        /// </summary>
        CMaterialColorEntity[] IMaterialColorService.GetList(string ASortID, ref IErrorMsg AErrorObj)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.GetList(ASortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 删除物料颜色
        /// </summary>
        /// <param name="AMaterialColor">物料颜色</param>
        /// <returns>删除物料颜色 - true，失败 - false</returns>
        public bool Remove(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.Remove(AMaterialColor, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 更新物料颜色
        /// </summary>
        /// <param name="AMaterialColor">物料颜色</param>
        /// <returns>更新成功 - true，失败 - false</returns>
        public bool Save(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.Save(AMaterialColor, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 通过颜色ID查询物料颜色
        /// </summary>
        /// <param name="AColorID">颜色ID</param>
        /// <returns>物料颜色实体</returns>
        public CMaterialColorEntity GetMaterialColorByID(string AColorID,ref IErrorMsg AErrorObj)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.GetMaterialColorByID(AColorID,ref AErrorObj);
            }
            return null;
        }

        #endregion

        #region IMaterialService接口函数

        /// <summary>
        /// Cached inner material service, created lazily by FindMaterialSvc.
        /// </summary>
        private IMaterialService m_MaterialService;

        /// <summary>
        /// 获取物料服务接口模块
        /// </summary>
        /// <returns>物料服务接口模块</returns>
        private IMaterialService FindMaterialSvc()
        {
            // Same caching rule as the other two services: only a non-null service is kept, and it
            // is initialised once.
            if (m_MaterialService == null)
            {
                m_MaterialService = (IMaterialService)GetServiceObject(typeof(IMaterialService));
                if (m_MaterialService != null)
                    m_MaterialService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_MaterialService;
        }

        /// <summary>
        /// 增加物料
        /// </summary>
        /// <param name="AColorID">物料颜色ID</param>
        /// <param name="AMaterial">物料</param>
        /// <returns>增加物料成功 - true，失败 - false</returns>
        public bool Add(string AColorID, CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.Add(AColorID, AMaterial, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 通过物料颜色查询物料
        /// </summary>
        /// <param name="AColor">物料颜色</param>
        /// <param name="AID">物料ID</param>
        /// <returns>查询物料</returns>
        public CMaterialEntity GetMaterial(CMaterialColorEntity AColor, string AID, ref IErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.GetMaterial(AColor, AID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 通过物料ID获取物料
        /// </summary>
        /// <param name="AID">物料ID</param>
        /// <returns>物料实体</returns>
        public CMaterialEntity GetMaterialByID(string AID, ref CErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.GetMaterialByID(AID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 通过物料代码获取物料
        /// </summary>
        /// <param name="AMaterialCode">物料代码</param>
        /// <param name="AErrorObj">错误操作对象</param>
        /// <returns>物料实体</returns>
        public CMaterialEntity GetMaterialByCode(string AMaterialCode, ref CErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.GetMaterialByCode(AMaterialCode, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 通过物料颜色查询物料列表
        /// </summary>
        /// <param name="AColor">物料颜色</param>
        /// <returns>物料列表</returns>
        public CMaterialEntity[] GetMaterialList(CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.GetMaterialList(AColor, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 删除物料
        /// </summary>
        /// <param name="AMaterial">物料</param>
        /// <returns>删除成功 - true，失败 - false</returns>
        public bool Remove(CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.Remove(AMaterial, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 更新物料
        /// </summary>
        /// <param name="AMaterial">物料</param>
        /// <returns>更新成功 - true，失败 - false</returns>
        public bool Save(CMaterialEntity AMaterial, ref IErrorMsg AErrorObj)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.Save(AMaterial, ref AErrorObj);
            }
            return false;
        }

        #endregion

        #region 预加载用服务接口
        /// <summary>
        /// 用表更新物料颜色排序表
        /// </summary>
        /// <param name="AMateiralColorDataTable"></param>
        public bool UpdateClientSortByDataTable(ExDataTable AMateiralColorDataTable)
        {

            IMaterialColorSortService vMaterialColorSortService = this.FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.UpdateClientSortByDataTable(AMateiralColorDataTable);
            }
            return false;
        }
        /// <summary>
        /// 配色修改时用表更新数据
        /// </summary>
        public bool UpdateMaterialColorByDataTable(ExDataTable AMateiralColorDataTable)
        {
            IMaterialColorService vMaterialColorService = FindColorSvc();
            if (vMaterialColorService != null)
            {
                return vMaterialColorService.UpdateMaterialColorByDataTable(AMateiralColorDataTable);
            }
            return false;
        }
        /// <summary>
        /// 用表更新物料数据
        /// </summary>
        public bool UpdateCleintMaterialByDataTable(ExDataTable AMateiralDataTable)
        {
            IMaterialService vMaterialService = FindMaterialSvc();
            if (vMaterialService != null)
            {
                return vMaterialService.UpdateCleintMaterialByDataTable(AMateiralDataTable);
            }
            return false;
        }

        /// <summary>
        /// 校验该MaterialColorCode是否存在于服务端且时间戳相同
        /// </summary>
        public bool CheckIsMaterialColorExist(string AMaterialColorCode, long ATimeStamp)
        {
            IMaterialColorSortService vMaterialColorSortService = FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                return vMaterialColorSortService.CheckIsMaterialColorExist(AMaterialColorCode, ATimeStamp);
            }
            return false;
        }

        /// <summary>
        /// 将Client端的临时MaterColor表的数据回滚,主要是为了建立3D模型
        /// </summary>
        public void RollBackMaterailColorTable(List<string> AMaterialColorCodeList)
        {
            IMaterialColorSortService vMaterialColorSortService = FindSortSvc();
            if (vMaterialColorSortService != null)
            {
                vMaterialColorSortService.RollBackMaterailColorTable(AMaterialColorCodeList);
            }
        }

        #endregion 预加载用服务接口

        /// <summary>
        /// 客户端预加载所有的配色列表
        /// </summary>
        public byte[] QueryMaterColor(string ABrandID, ref Byte[] ASysData)
        {
            byte[] VRetVal = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            Type vType = typeof(IMaterialColorSortService);
            ASysData = GetSysData(vType);
            try
            {
                // Service lookup sits inside the try, so an exception while creating the service
                // is also routed to ErrorTransact, and null is returned.
                IMaterialColorSortService vService = FindSortSvc();
                if (vService != null)
                {
                    // The brand is passed explicitly here and may differ from the m_BrandID the
                    // service was initialised with.
                    VRetVal = vService.QueryMaterColor(ABrandID ,ref ASysData);
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorObj);
            }
            finally
            {
                TransactSysData(vType, ASysData);
            }
            return VRetVal;
        }
        #region IService 成员

        /// <summary>
        /// Explicit IService member that just defers to the base implementation.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
