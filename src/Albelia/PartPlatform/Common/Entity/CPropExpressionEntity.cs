/*
 * Holds the condition and expression pairs attached to one property name, in the order they were
 * added. Pairs come in either as ready-made entities or as two strings wrapped in a new entity.
 * Count and the indexer read the list, and ConditionExpressionList exposes it for direct
 * replacement.
 */
using System.Collections.Generic;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    public class CPropExpressionEntity
    {
        private string m_PropName = string.Empty;
        private List<CConditionExpressionEntity> m_ConditionExpressionList = new List<CConditionExpressionEntity>();
        /// <summary>
        /// 元素数量
        /// </summary>
        public int Count
        {
            get
            {
                return m_ConditionExpressionList.Count;
            }
        }
        /// <summary>
        /// A read-only indexer over the list. An index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public CConditionExpressionEntity this[int AIndex]
        {
            get
            {
                return m_ConditionExpressionList[AIndex];
            }
        }
       /// <summary>
       /// 属性名
       /// </summary>
        public string PropName
        {
            get
            {
                return m_PropName;
            }
            set
            {
                m_PropName = value;
            }
        }

        public List<CConditionExpressionEntity> ConditionExpressionList
        {
            get
            {
                return m_ConditionExpressionList;
            }
            set
            {
                // Replaces the list object itself. Later Add and Clear calls act on the new list,
                // and the old one is left untouched.
                m_ConditionExpressionList = value;
            }
        }

        /// <summary>
        /// There is no duplicate check: the same condition can appear more than once, and the list
        /// keeps insertion order.
        /// </summary>
        public void Add(string ACondition, string AExpression)
        {
            CConditionExpressionEntity oNode = new CConditionExpressionEntity();
            oNode.Condition = ACondition;
            oNode.Expression = AExpression;
            m_ConditionExpressionList.Add(oNode);
        }

        public void Add(CConditionExpressionEntity AConditionExpEntity)
        {
            m_ConditionExpressionList.Add(AConditionExpEntity);
        }

        public void Clear()
        {
            m_ConditionExpressionList.Clear();
        }
    }
}
