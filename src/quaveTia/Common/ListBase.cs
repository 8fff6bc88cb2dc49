/*
 * Keeps configuration entities in a typed list that offers index access which does not throw when
 * out of bounds, plus a non-generic enumerator. CServerList builds on it to find remote servers by
 * numeric ID with a linear scan.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace quaveTia.Common
{
    /// <summary>
    /// 类CBaseConfigList。列表基类
    /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
    public class CBaseConfigList<T> where T : BaseConfig, new()
    {
        protected List<T> m_List = new List<T>();
 #region 构造函数
	 public CBaseConfigList()
	{

    }
 #endregion
 #region 列表对象的基本属性
    /// <summary>
    /// 返回列表中的个数
    /// </summary>
    /// <returns></returns>
    public int Count
    {
        get
        {
            return m_List.Count;
        }
        
    }
 #endregion

 #region 查找对象
    /// <summary>
    /// 根据索引获取服务器
    /// </summary>
    /// <param name="p_Index">索引</param>
    /// <returns></returns>
    public T this[int p_Index]
    {
        get
        {
            // Out-of-range indexes return null instead of throwing. With Count 3, indexes 0 to 2
            // return items, while 3 or -1 return null. The BaseConfig constraint makes T a class,
            // so null is allowed.
            if (p_Index < 0 || p_Index > Count - 1)
            {
                return null;
            }
            else
            {
                return (T)m_List[p_Index];
            }
        }
    }
 #endregion
    #region AddServer 增加实体对象到列表中
    /// <summary>
    /// 增加实体对象到列表中
    /// </summary>
    /// <param name="p_ConfigEntity">实体对象</param>
    public void Add(T p_ConfigEntity)
    {
        // Null and duplicate entries are accepted as given.
        m_List.Add(p_ConfigEntity);
    }
    #endregion

    #region RemoveServer 删除实体对象
    /// <summary>
    /// 删除实体对象
    /// </summary>
    /// <param name="p_EntityObj">实体对象</param>
    public bool Remove(T p_EntityObj)
    {
        // Removes only the first equal item, and returns false when none is found.
        return m_List.Remove(p_EntityObj);
    }
    #endregion

    #region 清空列表
    /// <summary>
    /// 清空列表
    /// </summary>
    public void Clear()
    {
        m_List.Clear();
    }
    #endregion

    public System.Collections.IEnumerator GetEnumerator() 
    {
        // Reads the list by index rather than through List<T>'s enumerator, so changing the list
        // during a foreach does not throw, and items added meanwhile are visited.
        for (int i = 0; i < this.m_List.Count; i++)
        {
            yield return this.m_List[i];
        }
    }
}

    /// <summary>
    /// 类CServerList。服务器基类
    /// </summary>
    public class CServerList : CBaseConfigList<CRemoteServerInfo>
    {
        #region FindRemoteServer 查询服务器
        /// <summary>
        /// 查询服务器
        /// </summary>
        /// <param name="AServerID">服务器ID</param>
        /// <returns></returns>
        public CRemoteServerInfo FindRemoteServer(int AServerID)
        {
            CRemoteServerInfo result = null;
            // Relies on GetEnumerator above. The first entry with a matching ID wins, so later
            // duplicates are never returned, and no match gives null.
            foreach (CRemoteServerInfo serverObj in this)
            {
                if (serverObj.ID == AServerID)
                {
                    result = serverObj;
                    break;
                }
            }
            return result;
        }
        #endregion

        #region Contains
        /// <summary>
        /// Contains
        /// </summary>
        /// <param name="AServerID"></param>
        /// <returns></returns>
        public bool Contains(int AServerID)
        {
            bool result = false;
            CRemoteServerInfo lServerInfo = FindRemoteServer(AServerID);
            result = (lServerInfo != null);
            return result;
        }
        #endregion
    }
}
