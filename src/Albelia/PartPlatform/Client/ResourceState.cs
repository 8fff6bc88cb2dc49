/*
 * Tracks one state object per resource ID in a hashtable. CreateState returns the existing state
 * for a known ID, or registers a new one carrying the resource ID and thread ID. Callers then
 * change its path and handle directly on the returned object. States can be found by resource ID
 * or by thread ID, and are removed by the ID they carry.
 */
using System;
using System.Collections;

namespace Albelia.PartPlatform.Client
{
    #region 资源状态类，每一个资源对应一个此状态，管理请求锁定该资源的Handle
    internal class CResourceState
    {
        #region 属性：资源ID

        internal string ResourceID
        {
            get
            {
                return m_ResourceID;
            }
        }
        #endregion

        #region 属性：线程ID
        internal int ThreadID
        {
            get
            {
                return m_ThreadID;
            }
        }

        ///<summary>
        ///资源对应的文件路径
        ///</summary>
        public string ResPath
        {
            get
            {
                return m_ResPath;
            }
            set
            {
                m_ResPath = value;
            }
        }

        ///<summary>
        ///使用此资源的Handle
        ///</summary>
        public int Handle
        {
            get
            {
                return m_Handle;
            }
            set
            {
                m_Handle = value;
            }
        }
        #endregion

        private string m_ResourceID = string.Empty;
        /// <summary>
        /// These defaults of -1 and empty apply only to the parameterless constructor; the other
        /// constructor sets the ID and thread, which have no setters.
        /// </summary>
        private int m_ThreadID = -1;
        private string m_ResPath = string.Empty;
        private int m_Handle = 0;

        public CResourceState() { }
        //操作此资源的线程ID
        public CResourceState(string p_ResID, int p_ThreadID)
        {
            m_ResourceID = p_ResID;
            m_ThreadID = p_ThreadID;
        }
    }
    #endregion
    #region 资源状态管理类，管理系统中的资源状态

    internal class CResourceStateManager
    {
        //资源状态列表
        private Hashtable m_ResourceStateList = null;

        public CResourceStateManager()
        {
            m_ResourceStateList = new Hashtable();
        }

        /*功能：创建资源状态,修改此状态是通过直接操作此对象属性实现的。 
         *输入：p_ResID：资源ID
         *      p_ThreadID：操作此资源的线程ID
         *      
         *输出：p_ResourceState：资源状态对象
         *返回：创建结果
        */
        internal bool CreateState(string p_ResID, int p_ThreadID, out CResourceState p_ResourceState)
        {
            bool returnValue = false;
            p_ResourceState = null;
            if (m_ResourceStateList == null)
            {
                m_ResourceStateList = new Hashtable();
            }
            // A known ID is not replaced: the stored state is returned with false and p_ThreadID
            // is ignored, so a second call for "R1" from thread 7 still reports the first caller's
            // thread.
            if (m_ResourceStateList.Contains(p_ResID) == true)
            {
                returnValue = false;
                p_ResourceState = (CResourceState)m_ResourceStateList[p_ResID];
            }
            else
            {
                // A new ID gets a state with a zero handle and an empty path, stored under the ID,
                // and true is returned.
                p_ResourceState = new CResourceState(p_ResID, p_ThreadID);
                m_ResourceStateList.Add(p_ResID, p_ResourceState);
                returnValue = true;
            }
            return returnValue;
        }

        /*功能：通过资源线程ID查询资源ID
         *输入：p_ThreadID：资源线程ID
         *      
         *返回：资源ID
        */
        internal string QueryResourceID(int p_ThreadID)
        {
            string returnValue = string.Empty;
            CResourceState tmpResState = null;
            // Linear scan; if several resources share the thread ID, the one returned follows the
            // table's enumeration order, and no match gives an empty string.
            foreach (string ResID in m_ResourceStateList.Keys)
            {
                tmpResState = (CResourceState)m_ResourceStateList[ResID];
                if (tmpResState.ThreadID.Equals(p_ThreadID))
                {
                    returnValue = tmpResState.ResourceID;
                    break;
                }
            }
            return returnValue;
        }

        /*功能：根据资源ID查询资源状态
         *输入：p_ResID：资源ID
         *      
         *返回：资源状态
        */
        internal CResourceState QueryResourceState(string p_ResID)
        {
            CResourceState returnValue = null;
            // Hashtable lookups throw on a null ID; an unknown ID returns null.
            if (m_ResourceStateList.Contains(p_ResID) == true)
            {
                returnValue = (CResourceState)m_ResourceStateList[p_ResID];
            }
            return returnValue;
        }

        /*功能：清除一个资源状态对象
         *输入：p_ResourceState：一个资源状态对象
        */
        internal void Remove(CResourceState p_ResourceState)
        {
            // Removes by the state's own ID; a state that was never stored is ignored without
            // error.
            m_ResourceStateList.Remove(p_ResourceState.ResourceID);
        }
    }
    #endregion
}
