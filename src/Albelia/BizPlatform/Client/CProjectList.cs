/*
 * Holds an ordered list of projects for callers, kept in an ArrayList that only code in the same
 * assembly can append to through Add. Callers read Count and index into the list, and an index
 * outside the range returns null instead of throwing.
 */
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// <c>CProjectList</c> 项目列表类。
    /// </summary>
    /// <remarks>
    /// CProjectList 是项目对象的集合，其中包装了一个<c>ArrayList</c>对象，以记录
    /// 每一个<c>CProject</c>实例。
    /// </remarks>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CProjectList : Albelia.BizPlatform.Client.IProjectList
    {
        /// <summary>
        /// Created as the object is built, so Count and the indexer work before any project is
        /// added and report 0 and null.
        /// </summary>
        private System.Collections.ArrayList m_List = new System.Collections.ArrayList();

        #region 属性
        /// <summary>
        /// 列表中项目的数量。
        /// </summary>
        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }
        /// <summary>
        /// 获取列表中位于指定位置的项目。
        /// </summary>
        public IProject this[int AIndex]
        {
            get
            {
                // Bounds are checked against Count, so with two projects index 1 returns the
                // second one, while -1 or 2 returns null.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return (CProject)m_List[AIndex];
                }
                return null;
            }
        }
        #endregion

        #region 构造函数和析构函数
        public CProjectList()
        {
        }
        #endregion

        #region 方法


        /// <summary>
        /// 增加项目到列表中。
        /// </summary>
        /// <param name="AProject">要增加到列表中的项目对象。</param>
        internal void Add(CProject AProject)
        {
            // Recreates the backing list if it is null; null or duplicate projects are not
            // rejected, so the same project can appear twice.
            if (m_List == null)
            {
                m_List = new System.Collections.ArrayList();
            }
            m_List.Add(AProject);
        }
        #endregion
    }
}
