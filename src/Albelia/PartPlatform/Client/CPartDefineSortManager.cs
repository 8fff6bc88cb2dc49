/*
 * Manages part-define sort items for one brand, caching them in m_List in front of a sort service,
 * and forwards part-define operations to a CPartDefineManager given by the caller. Writes go to
 * the service first and touch the cache only on success; reads check the cache before calling the
 * service. m_LoadedParentSortIDs records, in lower case, which parents have had their full child
 * list fetched, so GetList can tell a complete cached set from children cached one by one.
 * Sort-item methods report through m_ErrorObj and ErrorTransact, while the forwarded part-define
 * methods pass the caller's AErrorObj straight on.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Derives from CBaseClientBrand, which supplies the m_List, m_ErrorObj and ErrorTransact used
    /// throughout.
    /// </summary>
    public class CPartDefineSortManager : CBaseClientBrand, IPartDefineSortManager
    {
        //分类接口服务
        private PartService.CPartDefineSortService m_PartDefineSortServ;
        //部件接口服务
        private CPartDefineManager m_PartDefineManager;
        //已从服务加载全部子项的父分类编号(小写)
        private List<string> m_LoadedParentSortIDs = new List<string>();

        /// <summary>
        /// 部件分类服务
        /// </summary>
        public PartPlatform.Client.PartService.CPartDefineSortService Svc
        {
            get
            {
                return m_PartDefineSortServ;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统设置功能</param>
        /// <param name="ABrandID">品牌编号</param>
        /// <param name="APartDefineManager">部件管理器</param>
        /// <param name="ADataSvc">数据服务</param>
        public CPartDefineSortManager(ISysConfigRole ASysConfigRole, string ABrandID, CPartDefineManager APartDefineManager, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID,ADataSvc)
        {
            // The part manager is kept as given, not created here, so this class works on the same
            // instance as any other holder of it.
            m_PartDefineManager = APartDefineManager;
            m_PartDefineSortServ = new PartService.CPartDefineSortService(ASysConfigRole, ABrandID, ADataSvc);
        }

        /// <summary>
        /// 添加分类项
        /// </summary>
        /// <param name="APartDefineSortItem"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "BrandConfig" })]
        public bool Add(IPartDefineSortItem APartDefineSortItem, ref IErrorMsg AErrorObj)
        {
            //部件分类定义实体
            Common.Entity.CPartDefineSortEntity UPartDefineSortEntity;

            // The cast throws InvalidCastException for any other IPartDefineSortItem type.
            UPartDefineSortEntity = ((CPartDefineSortItem)APartDefineSortItem).GetEntityItem();
            bool Result = this.Svc.Add(UPartDefineSortEntity, ref m_ErrorObj);
            // Once added, the item sits in m_List, so if its parent is already marked as loaded,
            // GetList returns it from cache without asking the service again.
            if( Result )
            {
                this.m_List.Add(APartDefineSortItem);
            }
            ErrorTransact(m_ErrorObj);
            
            return Result;
        }

        /// <summary>
        /// 删除部件分类项
        /// </summary>
        /// <param name="ASortNode"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Remove(IPartDefineSortNode ASortNode, ref IErrorMsg AErrorObj)
        {
            // The node is unwrapped to its PartDefineSortItem, and that item object is what leaves
            // m_List.
            CPartDefineSortItem USortItem = ((CPartDefineSortNode)ASortNode).PartDefineSortItem;
            Common.Entity.CPartDefineSortEntity UPartDefineSortItem = USortItem.GetEntityItem();
            bool Result = this.Svc.Remove(UPartDefineSortItem, ref m_ErrorObj);
            // The parent stays marked as loaded; if this was its last cached child, GetList finds
            // none and asks the service again.
            if (Result && this.m_List.Contains(USortItem))
            {
                this.m_List.Remove(USortItem);
            }
            ErrorTransact(m_ErrorObj);

            return Result;
        }

        /// <summary>
        /// 保存部件分类项
        /// </summary>
        /// <param name="APartDefineSortItem"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Save(IPartDefineSortItem APartDefineSortItem, ref IErrorMsg AErrorObj)
        {
            //部件分类定义实体
            Common.Entity.CPartDefineSortEntity UPartDefineSortEntity;

            UPartDefineSortEntity = ((CPartDefineSortItem)APartDefineSortItem).GetEntityItem();
            // No cache change is made on save.
            bool Result = this.Svc.Save(UPartDefineSortEntity, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);

            return Result;
        }

        /// <summary>
        /// 根据标识ID值获取项
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public IPartDefineSortItem GetPartDefineSortItem(string ASortID, ref IErrorMsg AErrorObj)
        {
            bool bFind = false;
            CPartDefineSortItem USortItem = null;
            foreach (CPartDefineSortItem item in m_List)
            {
                // IDs compare after ToLower on both sides; once any item is cached, a null ASortID
                // throws NullReferenceException here.
                if (item.ID.ToLower().Equals(ASortID.ToLower()))
                {
                    USortItem = item;
                    bFind = true;
                    break;
                }
            }
            if( ! bFind )
            {
                Common.Entity.CPartDefineSortEntity UPartDefineSortEntity;
                UPartDefineSortEntity = this.Svc.GetPartDefineSortItem(ASortID, ref m_ErrorObj);
                if (UPartDefineSortEntity != null)
                {
                    USortItem = new CPartDefineSortItem(UPartDefineSortEntity);
                    m_List.Add(USortItem);
                }
            }

            // Unlike the material lookups, ErrorTransact runs on a cache hit as well, with
            // m_ErrorObj as it stands.
            ErrorTransact(m_ErrorObj);
            return USortItem;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="AParentSortID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public IPartDefineSortItem[] GetList(string AParentSortID, ref IErrorMsg AErrorObj)
        {
            CPartDefineSortItem[] Result = null;
            List<CPartDefineSortItem> cacheList = new List<CPartDefineSortItem>();
            foreach (CPartDefineSortItem item in m_List)
            {
                // Children are found by comparing each cached item's ParentID with AParentSortID,
                // both lowercased.
                if (item.ParentID.ToLower().Equals(AParentSortID.ToLower()))
                {
                    cacheList.Add(item);
                }
            }
            // Cached children count as a hit only after the whole child list of this parent was
            // loaded from the service. Children cached one at a time, for example by
            // GetPartDefineSortItem, do not make the service skip.
            if (cacheList.Count > 0 && m_LoadedParentSortIDs.Contains(AParentSortID.ToLower()))
            {
                Result = cacheList.ToArray();
            }
            else
            {
                Common.Entity.CPartDefineSortEntity[] UPartDefineSortEntitys;

                // Example: child X of parent P was cached through GetPartDefineSortItem, so
                // GetList("P") sees {X} but P is not marked. The service returns X and Y, the
                // cached X is reused, Y is added, and "p" is recorded. The next GetList("P")
                // returns X and Y from m_List.
                UPartDefineSortEntitys = this.Svc.GetList(AParentSortID, ref m_ErrorObj);

                // On a null reply Result stays null and the parent is not marked.
                if (UPartDefineSortEntitys != null)
                {
                    Result = new CPartDefineSortItem[UPartDefineSortEntitys.Length];
                    CPartDefineSortItem USortItem;
                    for (int Inx = 0; Inx < UPartDefineSortEntitys.Length; Inx++)
                    {
                        USortItem = new CPartDefineSortItem(UPartDefineSortEntitys[Inx]);
                        // A child that is already cached is reused so m_List holds it only once.
                        CPartDefineSortItem UCached = cacheList.Find(delegate(CPartDefineSortItem c) { return c.ID.ToLower().Equals(USortItem.ID.ToLower()); });
                        if (UCached != null)
                        {
                            USortItem = UCached;
                        }
                        else
                        {
                            m_List.Add(USortItem);
                        }
                        Result[Inx] = USortItem;
                    }
                    // The guard keeps each lowercased parent ID in the list only once across
                    // repeated loads.
                    if (!m_LoadedParentSortIDs.Contains(AParentSortID.ToLower()))
                    {
                        m_LoadedParentSortIDs.Add(AParentSortID.ToLower());
                    }
                }
            }

            ErrorTransact(m_ErrorObj);
            return Result;
        }

        /// <summary>
        /// 获取部件定义列表
        /// </summary>
        /// <param name="ASortID">部件分类编号</param>
        /// <param name="AErrorObj">错误信息类</param>
        /// <returns></returns>
        public IPartDefine[] GetPartDefineList(string ASortID, ref IErrorMsg AErrorObj)
        {
            // Forwarded unchanged; errors reach the caller's AErrorObj through the part manager.
            return m_PartDefineManager.GetList(ASortID, ref AErrorObj);
        }

        /// <summary>
        /// 添加部件
        /// </summary>
        /// <param name="ASortID">部件分类编号</param>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AErrorObj">错误信息类</param>
        /// <returns></returns>
        public bool AddPartDefine(string ASortID, IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            // Casting to CPartDefine and back to IPartDefine throws InvalidCastException for any
            // IPartDefine that is not a CPartDefine, before the part manager sees it.
            return m_PartDefineManager.Add(ASortID, (IPartDefine)(CPartDefine)APartDefine, ref AErrorObj);
        }

        /// <summary>
        /// 修改部件
        /// </summary>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AErrorObj">错误信息类</param>
        /// <returns></returns>
        public bool UpdatePartDefine(IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            // The same CPartDefine cast as in AddPartDefine applies before saving.
            return m_PartDefineManager.Save((IPartDefine)(CPartDefine)APartDefine, ref AErrorObj);
        }

        /// <summary>
        /// 删除部件
        /// </summary>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AErrorObj">错误信息类</param>
        /// <returns></returns>
        public bool RemovePartDefine(IPartDefine APartDefine, ref IErrorMsg AErrorObj)
        {
            // The same CPartDefine cast as in AddPartDefine applies before removing.
            return m_PartDefineManager.Remove((IPartDefine)(CPartDefine)APartDefine,ref AErrorObj);
        }

        /// <summary>
        /// 创建部件定义实体对象
        /// </summary>
        /// <returns>部件定义实体对象</returns>
        public IPartDefine CreatePartDefine()
        {
            return m_PartDefineManager.CreatePartDefine();
        }

        /// <summary>
        /// 修改分类编号
        /// </summary>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AOldSortID">旧部件分类编号</param>
        /// <param name="ANewSortID">新部件分类编号</param>
        /// <returns></returns>
        public bool UpdatePartDefineSort(IPartDefine APartDefine, string AOldSortID, string ANewSortID)
        {
            // No error object is passed, so the returned bool is the only result.
            return m_PartDefineManager.UpdatePartDefineSort(APartDefine, AOldSortID, ANewSortID);
        }
    }
}
