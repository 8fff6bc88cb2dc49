/*
 * Represents one node of a component sort tree, stored in a DataRow, with lazily filled caches of
 * its child sorts and its components. Child sorts come from CComponentSortManager on the first
 * ChildSortCount or ChildSort call. Components come from CComponentPriceManager on the first
 * Count, indexer read or GetList call. Changes go through the managers first and reach the cached
 * lists only when the manager reports success, while the ToCatch methods update the caches
 * directly. Code and Caption edits are allowed in the BrandPriceTool application or when brand
 * rights are granted, and otherwise raise the EditFail message.
 */
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface( ClassInterfaceType.None )]
    public class CComponentSort : CBaseControllerEx, IComponentSort
    {
        /// <summary>
        /// Supplies and saves this sort's components; DetailIsModified, BatchSaveComponent and
        /// CancelComponentEdit act on its whole state.
        /// </summary>
        private CComponentPriceManager m_ComponentManager;
        private CComponentSortManager m_SortManager;

        /// <summary>
        /// Null until loaded or until a child is added to the cache; m_IsLoadedSort tracks whether
        /// the manager has been asked.
        /// </summary>
        private CComponentSortList m_SortList;
        private CComponentList m_ComponentList;

        /// <summary>
        /// Set by CreateChildren and AddChildToCatch; distinct from m_PartentSort, which only the
        /// PartentSort setter changes.
        /// </summary>
        private CComponentSort m_ParentSort;

        private IBrandInfoManager m_BrandInfoManager;

        private IComponentSort m_PartentSort;
        public IComponentSort PartentSort
        {
            get { return m_PartentSort; }
            set { m_PartentSort = value; }
        }

        private bool m_IsLoadedSort = false;

        public bool DetailIsModified
        {
            // Reports the component manager's modified state, which covers pending component
            // changes outside this sort as well.
            get { return m_ComponentManager.IsModified; }
        }

        internal struct SErrorMessageKey
        {
            /// <summary>
            /// Key under which Initialize registers the message shown when an edit is refused.
            /// </summary>
            internal const string EditFail = "EditFail";
        }

        #region IComponentSort 成员

        public int Count
        {
            get
            {
                // m_IsLoaded comes from the base class and is cleared by CancelComponentEdit so
                // the next read reloads.
                if (!m_IsLoaded)
                {
                    GetList();
                }
                return m_ComponentList.Count;
            }
        }

        public IComponentPrice this[int AIndex]
        {
            get
            {
                // Reading Count loads the list when needed; an index outside 0..Count-1 returns
                // null rather than throwing.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return m_ComponentList[AIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// RID
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public override string ID
        {
            get { return Row["m_sort_id"].ToString(); }
            set { Row["m_sort_id"] = value; }
        }

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string BrandID
        {
            get { return Row["m_brand_id"].ToString(); }
            set { Row["m_brand_id"] = value; }
        }

        /// <summary>
        /// 父分类ID
        /// </summary>
        public string ParentSortID
        {
            get { return Row["m_parentsort_id"].ToString(); }
            set { Row["m_parentsort_id"] = value; }
        }

        /// <summary>
        /// 简码
        /// </summary>
        public string Code
        {
            get { return Row["m_code"].ToString(); }
            set
            {
                // Checks in order: inside the BrandPriceTool application the value is always
                // written; elsewhere it is written only when CheckRights passes for m_BrandID;
                // otherwise the row keeps its old value and EditFail is reported through
                // ErrorTransact.
                if (CCommonOperation.SameText(AppRole.AppName, "BrandPriceTool"))
                {
                    Row["m_code"] = value;
                }
                else if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    Row["m_code"] = value;
                }
                else
                {
                    ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                }
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Caption
        {
            get { return Row["m_caption"].ToString(); }
            set
            {
                // Same rule as Code: the tool name or brand rights allow the write, and anything
                // else reports EditFail.
                if (CCommonOperation.SameText(AppRole.AppName, "BrandPriceTool"))
                {
                    Row["m_caption"] = value;
                }
                else if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    Row["m_caption"] = value;
                }
                else
                {
                    ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                }
            }
        }

        public IComponentSort ParentSort
        {
            get { return m_ParentSort; }
            set
            {
                // The cast throws InvalidCastException for an IComponentSort that is not a
                // CComponentSort; null is accepted.
                m_ParentSort = (CComponentSort)value;
            }
        }

        #endregion

        public CComponentSort()
        {
            // Both constructors register the error message, so EditFail can be looked up on any
            // instance.
            Initialize();
        }

        public CComponentSort(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID, CComponentSortManager ASortManager, CComponentPriceManager AComponentManager)
            : base(ASysConfigRole)
        {
            Initialize();
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            m_SortManager = ASortManager;
            m_ComponentManager = AComponentManager;
        }

        private void Initialize()
        {
            RegisterMessage(SErrorMessageKey.EditFail, "不能编辑受保护的数据");
        }

        public int ChildSortCount()
        {
            int AResult = 0;

            //  如果已经加载了
            if (m_IsLoadedSort)
            {
                if (m_SortList != null)
                {
                    AResult = m_SortList.Count;
                }
            }
            else
            {
                // The flag is set before loading, so the recursive call takes the loaded branch
                // and returns after one level; a null list from the manager counts as 0.
                m_IsLoadedSort = true;
                GetSortList();
                AResult = ChildSortCount();
            }
            return AResult;
        }

        public IComponentSort ChildSort(int AIndex)
        {
            // ChildSortCount triggers the first load, so the bounds check also fills m_SortList.
            if (AIndex >= 0 && AIndex < ChildSortCount())
            {
                return m_SortList[AIndex];
            }
            return null;
        }

        /// <summary>
        /// 从数据库获取下级列表
        /// </summary>
        /// <returns></returns>
        internal void GetSortList()
        {
            // Replaces the cached child list with the manager's list for this sort.
            m_SortList = m_SortManager.GetList(this);
        }

        /// <summary>
        /// 从数据库获取当前构件列表
        /// </summary>
        /// <returns></returns>
        internal void GetList()
        {
            // Does nothing once loaded, so a reload needs m_IsLoaded cleared first.
            if (!m_IsLoaded)
            {
                m_ComponentList = m_ComponentManager.GetListBySort(this);
                m_IsLoaded = true;
            }
        }
        #region IComponentSort 成员

        /// <summary>
        /// 内存复制接口
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            // Copies raw values, DBNull included, straight into the row, bypassing the rights
            // check in the Code and Caption setters.
            Row["m_rid"] = ARow["m_rid"];
            Row["m_sort_id"] = ARow["m_sort_id"];
            Row["m_brand_id"] = ARow["m_brand_id"];
            Row["m_parentsort_id"] = ARow["m_parentsort_id"];
            Row["m_code"] = ARow["m_code"];
            Row["m_caption"] = ARow["m_caption"];
        }

        /// <summary>
        /// 新建构件
        /// </summary>
        /// <returns></returns>
        public IComponentPrice CreateComponent()
        {
            return m_ComponentManager.Create(this);
        }

        /// <summary>
        /// 删除构件
        /// </summary>
        /// <param name="AItem"></param>
        /// <returns></returns>
        public bool DeleteComponent(IComponentPrice AItem)
        {
            // The cached list is changed only when the manager reports the delete succeeded.
            bool AResult = m_ComponentManager.Delete(AItem);
            if (AResult)
            {
                m_ComponentList.Remove((CComponentPrice)AItem);
            }
            return AResult;
        }

        /// <summary>
        /// 批量保存构件(只限增加的构件)
        /// </summary>
        /// <returns></returns>
        public bool BatchSaveComponent()
        {
            // The added items are captured before the save. The manager is shared by every sort,
            // so only the ones of this sort are appended to the cached list.
            List<CComponentPrice> AChangedList = m_ComponentManager.GetChangeItems(DataRowState.Added);
            bool AResult = m_ComponentManager.BatchSave();
            if (AResult)
            {
                foreach (CComponentPrice AChange in AChangedList)
                {
                    if (AChange.SortID == ID)
                        m_ComponentList.Add(AChange);
                }
            }
            return AResult;
        }

        /// <summary>
        /// 取消构件修改
        /// </summary>
        public void CancelComponentEdit()
        {
            // CancelEdit restores the manager's data, then the flag is cleared so GetList
            // refetches this sort's components instead of keeping the cached list.
            m_ComponentManager.CancelEdit();
            m_IsLoaded = false;
            GetList();
        }

        /// <summary>
        /// 新建子分类
        /// </summary>
        /// <returns></returns>
        public IComponentSort CreateChildren()
        {
            // The new sort is linked to this one by ParentSortID and ParentSort but is not added
            // to m_SortList; AddChildren does that.
            IComponentSort AComponentSort = m_SortManager.Create();
            AComponentSort.ParentSortID = ID;
            ((CComponentSort)AComponentSort).ParentSort = this;
            return AComponentSort;
        }

        /// <summary>
        /// 添加子分类
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool AddChildren(IComponentSort ASort)
        {
            // On success the manager has already cached the child under this sort through
            // AddChildToCatch, so it is added here only when not listed yet.
            bool AResult = m_SortManager.Add(this, ASort);
            if (AResult && !m_SortList.Contains(ASort))
            {
                m_SortList.Add(ASort);
            }
            return AResult;
        }

        /// <summary>
        /// 删除子分类
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool RemoveChildren(IComponentSort ASort)
        {
            // The cache is changed only when the manager reports the removal succeeded.
            bool ALocaResult = m_SortManager.Remove(ASort);
            if (ALocaResult)
            {
                m_SortList.Remove(ASort);
            }
            return ALocaResult;
        }

        public bool SaveChildren(IComponentSort ASort)
        {            
            // Saves through the manager and leaves both caches as they are.
            return m_SortManager.Save(ASort);
        }

        /// <summary>
        /// 添加子分类到缓存
        /// </summary>
        /// <param name="AChildSort"></param>
        public void AddChildToCatch(IComponentSort AChildSort)
        {
            // m_IsLoadedSort is not set here, so a later first ChildSortCount replaces this list
            // with the one from the manager.
            CComponentSort AChild = (CComponentSort)AChildSort;
            AChild.ParentSort = this;
            if (m_SortList == null)
            {
                m_SortList = new CComponentSortList();
            }
            m_SortList.Add(AChild);
        }

        /// <summary>
        /// 从缓存中移除子分类
        /// </summary>
        /// <param name="AChildSort"></param>
        public void RemoveChildFormCatch(IComponentSort AChildSort)
        {
            m_SortList.Remove((CComponentSort)AChildSort);
        }

        /// <summary>
        /// 添加构件到缓存
        /// </summary>
        /// <param name="AComponent"></param>
        public void AddComponentToCatch(IComponentPrice AComponent)
        {
            // The list is created on demand so components can be cached before the first load;
            // m_IsLoaded is left unchanged, so a later first Count or GetList replaces this list.
            if (m_ComponentList==null)
            {
                m_ComponentList = new CComponentList();
            }
            m_ComponentList.Add((CComponentPrice)AComponent);
        }

        /// <summary>
        /// 从缓存中移除构件
        /// </summary>
        /// <param name="AComponent"></param>
        public void RemoveComponentFromCatch(IComponentPrice AComponent)
        {
            m_ComponentList.Remove((CComponentPrice)AComponent);
        }


        protected override void ShowErrorMessage(string AErrorMessage)
        {
            // Shows error text through m_ErrorManager.
            m_ErrorManager.ShowErrorMessage(AErrorMessage);
        }
        #endregion
    }
}
