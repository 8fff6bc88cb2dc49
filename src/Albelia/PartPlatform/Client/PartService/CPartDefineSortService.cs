/*
 * Client-side category service for part definitions that forwards every IPartDefineSortService
 * call to an inner service. It creates that inner service on first use through GetServiceObject,
 * initialises it with this object's brand and data service, and caches it. When no inner service
 * is available, members return false or null and leave the error object unchanged.
 */
using System.Collections.Generic;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// 零件类别服务
    /// </summary>
    public class CPartDefineSortService : CBasePartServer, IPartDefineSortService
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPartDefineSortService()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ADataSvc">IE请求的数据服务对象</param>
        public CPartDefineSortService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {

        }


        #endregion 构造函数


        #region 方法


        /// <summary>
        /// Cached inner service. It is set only by FindService and only when GetServiceObject
        /// returns a non-null object.
        /// </summary>
        private IPartDefineSortService m_Svc;
        /// <summary>
        /// 取得服务
        /// </summary>
        private IPartDefineSortService FindService()
        {
            // After a null result nothing is cached, so the next call tries GetServiceObject
            // again.
            if (m_Svc == null)
            {
                // m_BrandID and m_DataSvc are read once, here; later changes to them do not reach
                // the cached service. A null from GetServiceObject is returned to the caller.
                m_Svc = (IPartDefineSortService)GetServiceObject(typeof(IPartDefineSortService));
                if (m_Svc != null)
                    m_Svc.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_Svc;
        }
        #endregion 方法

        #region IPartDefineSortService 成员

        /// <summary>
        /// 新建类别
        /// </summary>
        public bool Add(CPartDefineSortEntity APartDefineSortItem, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.Add(APartDefineSortItem, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 添加零件
        /// </summary>
        public bool AddPartDefine(string ASortID, CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.AddPartDefine(ASortID, APartDefine, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public CPartDefineSortEntity[] GetList(string AParentSortID, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.GetList(AParentSortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 获取零件信息列表
        /// </summary>
        public CPartDefineEntity[] GetPartDefineList(string ASortID, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.GetPartDefineList(ASortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 获取零件分拣项
        /// </summary>
        public CPartDefineSortEntity GetPartDefineSortItem(string ASortID, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.GetPartDefineSortItem(ASortID, ref AErrorObj);
            }
            return null;
        }

        /// <summary>
        /// 移除
        /// </summary>
        public bool Remove(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.Remove(ASortItem, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 删除零件
        /// </summary>
        public bool RemovePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.RemovePartDefine(APartDefine, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Save(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.Save(ASortItem, ref AErrorObj);
            }
            return false;
        }

        /// <summary>
        /// 更新零件
        /// </summary>
        public bool UpdatePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            IPartDefineSortService vPartDefineSortService = FindService();
            if (vPartDefineSortService != null)
            {
                return vPartDefineSortService.UpdatePartDefine(APartDefine, ref AErrorObj);
            }
            return false;
        }

        #endregion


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
