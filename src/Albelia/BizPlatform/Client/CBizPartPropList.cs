/*
 * Holds a product's part properties in a list that the assembly fills through Add and outside code
 * reads by count, by index or by enumeration. The list starts out empty, and Add recreates it if
 * it is null, so Count and the indexer treat a missing list as holding no parts. Callers never see
 * an exception for a bad index: they get null instead.
 */
using System.Collections;
using System.Collections.Generic;
using Albelia.PartPlatform.Client;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 商品配件列表对象
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)] 
    public class CBizPartPropList : IBizPartPropList
    {
        /// <summary>
        /// Empty until a part has been added.
        /// </summary>
        private List<CBizPartProperty> m_List = new List<CBizPartProperty>();
        /// <summary>
        /// 商品配件个数
        /// </summary>
        public int Count
        {
            get
            {
                // A null list counts as zero parts. This lets the indexer's range check below work
                // without its own null test.
                return m_List == null ? 0 : m_List.Count;
            }
        }

        /// <summary>
        /// 按索引获取商品配件
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public IBizPartProperty this[int AIndex]
        {
            get
            {
                // An out-of-range index returns null rather than throwing. For example, with 3
                // parts, indexes -1 and 3 both give null.
                if (AIndex >= 0 && AIndex < Count)
                    return m_List[AIndex];
                return null;
            }
        }

        #region 用户方法
        /// <summary>
        /// 构造对象
        /// </summary>
        public CBizPartPropList()
        {

        }

        /// <summary>
        /// 添加配件
        /// </summary>
        /// <param name="APartProp"></param>
        internal void Add(CBizPartProperty APartProp)
        {
            if (m_List == null)
                m_List = new List<CBizPartProperty>();
            m_List.Add(APartProp);
        }
        #endregion

        #region IEnumerable 成员

        /// <summary>
        /// GetEnumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // This is an iterator, so the loop runs only as the caller moves through it. It yields
            // the parts in the order Add received them.
            foreach (CBizPartProperty CurPart in m_List)
            {
                yield return CurPart;
            }
        }
        #endregion
    }
}
