/*
 * Wraps a list of property expression entities with a count, a bounds-checked indexer, add, clear
 * and an enumerator usable by foreach. The underlying list is also exposed and can be replaced,
 * and every member works on whichever list is currently assigned, so it must not be null.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	using System;
	using System.Collections.Generic;

    /// <summary>
    /// 操作计算公式实体的实体集合
    /// </summary>
    public class CPropertyExpressionListEntity
	{
        private List<CPropExpressionEntity> m_PropertyExpressionList = new List<CPropExpressionEntity>();

        #region 属性定义

        /// <summary>
        /// 获取集合大小
        /// </summary>
        public int Count
        {
            get { return m_PropertyExpressionList.Count; }
        }

        /// <summary>
        /// 获取指定索引处的实体
        /// </summary>
        /// <param name="AIndex">指定的索引</param>
        /// <returns>存在则以实体方式返回，否则返回null</returns>
        public CPropExpressionEntity this[int AIndex]
        {
            get
            {
                // An out-of-range index gives null instead of throwing; e.g. with three items,
                // index 2 returns the last one and index 3 or -1 returns null.
                if ((AIndex >= 0) && (AIndex < this.Count))
                {
                    return m_PropertyExpressionList[AIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// 获取或者设置属性的计算公式实体的集合
        /// </summary>
        public List<CPropExpressionEntity> PropertyExpressionList
        {
            get
            {
                return m_PropertyExpressionList;
            }
            set
            {
                m_PropertyExpressionList = value;
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 添加属性的计算公式实体
        /// </summary>
        /// <param name="APropExp">属性的计算公式实体</param>
        public void Add(CPropExpressionEntity APropExp)
        {
            m_PropertyExpressionList.Add(APropExp);
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        public void Clear()
        {
            foreach (CPropExpressionEntity TPropExp in m_PropertyExpressionList)
            {
                // Each entity's own Clear runs before the list is emptied, so entities still
                // referenced elsewhere are affected too.
                TPropExp.Clear();
            }
            m_PropertyExpressionList.Clear();
        }

        /// <summary>
        /// 遍历实体集合
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Walks by index and rereads Count on each step, so items added during a foreach are
            // visited and no modification exception is raised. Items come out typed as object.
            for (int TIndex = 0; TIndex < m_PropertyExpressionList.Count; TIndex++)
            {
                yield return m_PropertyExpressionList[TIndex];
            }
        }
        #endregion
    }
}
