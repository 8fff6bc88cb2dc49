/*
 * Keeps an ordered in-memory collection of CBizPart objects behind IBizPartList, stored in a
 * non-generic ArrayList. Add appends in call order without checking for duplicate IDs, and each
 * item must be a CBizPart at runtime. Lookups by ID come in two forms: Find compares
 * case-insensitively and returns the first match, while IsExists hands the comparison to
 * CCommonOperation.StringEquals. Remove goes through Find, so it drops only the first part whose
 * ID matches. The indexer returns null rather than throwing for an index outside 0..Count-1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 构件信息列表 - 实现接口 ：IBizPartList
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBizPartList : IBizPartList
    {
        #region 构件型号信息列表

        /// <summary>
        /// 存储列表
        /// </summary>
        private ArrayList m_List = new ArrayList();

        /// <summary>
        /// 返回构件型号信息列表中的项数  
        /// </summary>
        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }

        /// <summary>
        /// 构件型号索引器
        /// </summary>
        public IBizPart this[int AIndex]
        {
            get
            {
                // The range check means that, for example, index 3 in a three-item list returns
                // null instead of letting ArrayList throw ArgumentOutOfRangeException.
                if (AIndex >=0 && AIndex < Count)
                    return (CBizPart)m_List[AIndex];
                else
                    return null;
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBizPartList()
        {
        }

        #endregion

        #region 内部公共方法

        /// <summary>
        /// 从集合中移除所有元素。
        /// </summary>
        public void Clear()
        {
            m_List.Clear();
        }

        /// <summary>
        /// 从集合中移除构件型号。
        /// </summary>
        /// <param name="ABizPartID">构件型号ID</param>
        public void Remove(string ABizPartID)
        {
            CBizPart part = Find(ABizPartID);
            if (part != null)
            {
                // ArrayList.Remove drops the first element equal to the part Find returned; when
                // no ID matches, the list is left unchanged.
                m_List.Remove(part);
            }
        }

        /// <summary>
        /// 确定某元素是否在集合中。
        /// </summary>
        /// <param name="obj">要在集合中定位的 object</param>
        /// <returns>如果在集合中找到 value，则为 true；否则为 false。</returns>
        public bool Contains(object obj)
        {
            return m_List.Contains(obj);
        }

        /// <summary>
        /// 指定构件型号是否存在
        /// </summary>
        /// <param name="ABizPartID">构件型号标识</param>
        /// <returns>true:存在; false:不存在</returns>
        public bool IsExists(string ABizPartID)
        {
            bool result = false;

            // Linear scan that stops at the first hit; an empty list returns false.
            foreach (IBizPart item in m_List)
            {
                if (quaveTia.Common.CCommonOperation.StringEquals(item.ID, ABizPartID))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 向构件型号信息集合末尾循序添加指定的构件型号信息。
        /// </summary>
        /// <param name="AExPart">构件型号信息</param>
        public void Add(IBizPart AExPart)
        {
            if (m_List == null)
            {
                m_List = new ArrayList();
            }

            // The cast throws InvalidCastException for an IBizPart that is not a CBizPart; a null
            // argument passes the cast and is stored as a null entry.
            m_List.Add((CBizPart)AExPart);
        }

        /// <summary>
        /// 返回循环访问集合的枚举数。
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator GetEnumerator()
        {
            // Each element is cast to CBizPart as it is yielded; changing the list while a caller
            // is still enumerating makes the ArrayList enumerator throw.
            foreach (CBizPart item in m_List)
            {
                yield return item;
            }       
        }

        /// <summary>
        ///  查找指定标识的构件信息
        /// </summary>
        /// <param name="ABizPartID">构件型号标识</param>
        /// <returns>构件信息</returns>
        public CBizPart Find(string ABizPartID)
        {
            CBizPart result = null;

            foreach (CBizPart item in m_List)
            {
                // Ordinal, case-insensitive: "p01" matches an ID of "P01". A null ABizPartID never
                // matches, because string.Equals returns false for null.
                if (item.ID.Equals(ABizPartID, StringComparison.OrdinalIgnoreCase))
                {
                    result = item;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 是否包含某个构件实例
        /// </summary>
        /// <param name="ABizPart">构件实例</param>
        /// <returns>true:是; false:否</returns>
        public bool Contains(IBizPart ABizPart)
        {
            return m_List.Contains(ABizPart);
        }

        /// <summary>
        /// 返回构件实例对象在列表中的索引值
        /// </summary>
        public int IndexOf(IBizPart ABizPart)
        {
            return m_List.IndexOf(ABizPart);
        }

        #endregion
    }
}
