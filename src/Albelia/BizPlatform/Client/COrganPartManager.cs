/*
 * Provides a client part manager that adds only the building of its own controller to the base
 * class, plus a document list built up one document at a time. The list creates its storage on the
 * first add. Until then, it reports a count of 0, returns null for every index and enumerates
 * nothing. Out-of-range indexes also return null rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using quaveTia.Common;

using Albelia;
using Albelia.Common;
using TalbeRex;
using Albelia.PartPlatform.Client;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 订单客户端部件管理类
    /// </summary>
    public class COrganPartManager : CPartManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="APartPlatform">客户端部件接口</param>
        /// <param name="APartPropManager">客户端部件属性管理器</param>
        /// <param name="ASysConfigRole">配置角色接口</param>
        /// <param name="ADataSvc">数据服务接口</param>
        public COrganPartManager(IPartPlatform APartPlatform, CBizPartPropManager APartPropManager, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(APartPlatform, APartPropManager, ASysConfigRole, ADataSvc)
        {
            // Passes this manager and its OnGetProductList and QueryPartDefineByID methods to the
            // controller, so the controller can call back into the manager.
            m_Controller = new COrganPartController(APartPlatform, ASysConfigRole, this, OnGetProductList, QueryPartDefineByID);

        }
    }

    /// <summary>
    /// 客户端文档列表，支持索引器访问，并有对应的属性Count返回列表长度。
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPartDocList : IPartDocList
    {
        /// <summary>
        /// Stays null until the first Add, and every reader treats null as an empty list.
        /// </summary>
        private ArrayList m_List = null;

        /// <summary>
        /// 取文档数
        /// </summary>
        public int Count { get { return m_List == null ? 0 : m_List.Count; } }

        /// <summary>
        /// 按索引返回的对应的文档
        /// </summary>
        /// <param name="AIndex">文档索引，从0开始</param>
        /// <returns>对应ACDM的文档，如果AIndex超出文档个数或小于0，则返回null</returns>
        public IPartDocument this[int AIndex] { get { return (AIndex >= 0 && AIndex < this.Count) ? (CPartDocument)m_List[AIndex] : null; } }

        /// <summary>
        /// 添加一个文档
        /// </summary>
        /// <param name="APartDocument">需要添加的文档</param>
        internal void Add(CPartDocument APartDocument)
        {
            // Creates the list on first use, so an unused CPartDocList allocates nothing.
            if (m_List == null)
                m_List = new ArrayList();
            m_List.Add(APartDocument);
        }

        #region IEnumerable 成员

        public IEnumerator GetEnumerator()
        {
            // With no list yet, the enumeration ends at once with zero items.
            if (m_List == null)
                yield break;
            // The cast holds because Add accepts only CPartDocument.
            foreach (CPartDocument Value in m_List)
                yield return Value;
        }

        #endregion
    }
}
