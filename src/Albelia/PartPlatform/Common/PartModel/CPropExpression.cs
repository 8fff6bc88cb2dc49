/*
 * Holds the condition-expression rules for one property on top of a CPropExpressionEntity, which
 * stores the property name and the rules in entity form. Constructing from an entity wraps each of
 * its rule entities as a CConditionExpression, and GetEntityItem goes the other way, rebuilding
 * the entity's list from the wrapped rules in their current order. Add, Remove and the indexer
 * work only on the wrapped list, so the entity's list is stale until GetEntityItem runs.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Entity;
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 大规则容器 处理 大规则效验逻辑
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPropExpression : IPropExpression
    {
        private CPropExpressionEntity m_EntityItem;
        /// <summary>
        /// Working rule list; edits here reach the entity only through GetEntityItem.
        /// </summary>
        private List<CConditionExpression> m_Scripts;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CPropExpression()
        {
            m_EntityItem = new CPropExpressionEntity();
            m_Scripts = new List<CConditionExpression>();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="APropName"></param>
        public CPropExpression(string APropName)
            : this()
        {
            m_EntityItem.PropName = APropName;
        }

        /// <summary>
        /// 构造函数
        /// 建立实例类，同时进行对象映射.
        /// </summary>
        /// <param name="AEntityItem"></param>
        public CPropExpression(CPropExpressionEntity AEntityItem)
        {
            // Does not chain to the parameterless constructor, so a null entity leaves
            // m_EntityItem null, and PropName then throws NullReferenceException.
            m_Scripts = new List<CConditionExpression>();
            SetEntityItem(AEntityItem);
        }

        /// <summary>
        /// 对象映射.
        /// </summary>
        /// <param name="AEntityItem"></param>
        private void SetEntityItem(CPropExpressionEntity AEntityItem)
        {
            if (AEntityItem != null)
            {
                CConditionExpression lvPropExpression = null;
                foreach (CConditionExpressionEntity item in AEntityItem.ConditionExpressionList)
                {
                    // Rules are wrapped in list order, so indexes match the entity list as it was
                    // at construction.
                    lvPropExpression = new CConditionExpression(item);

                    this.m_Scripts.Add(lvPropExpression);
                }

                m_EntityItem = AEntityItem;
            }
        }

        /// <summary>
        /// 获取实体对象.
        /// </summary>
        /// <returns></returns>
        internal CPropExpressionEntity GetEntityItem()
        {
            // Clears and refills the list on every call, so removed rules disappear from it, and
            // the same entity object is returned each time.
            m_EntityItem.ConditionExpressionList.Clear();

            foreach (CConditionExpression item in m_Scripts)
            {
                m_EntityItem.ConditionExpressionList.Add(item.GetEntityItem());
            }

            return m_EntityItem;
        }

        /// <summary>
        /// 小规则的条数
        /// </summary>
        public int Count
        {
            get
            {
                return m_Scripts.Count;
            }
        }

        /// <summary>
        /// 获取第几个小规则
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public IConditionExpression this[int AIndex]
        {
            get
            {
                // Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
                return m_Scripts[AIndex];
            }
        }

        /// <summary>
        /// 添加一个小规则
        /// </summary>
        /// <param name="AExpression"></param>
        /// <returns></returns>
        public IConditionExpression Add(string AExpression)
        {
            // Uses an empty condition. The returned object is the one just appended, so callers
            // can edit it afterwards.
            return (CConditionExpression)Add(string.Empty, AExpression);
        }

        /// <summary>
        /// 添加一个小规则
        /// </summary>
        /// <param name="ACondition"></param>
        /// <param name="AExpression"></param>
        /// <returns></returns>
        public IConditionExpression Add(string ACondition, string AExpression)
        {
            CConditionExpression script = new CConditionExpression();
            script.Condition = ACondition;
            script.Expression = AExpression;
            this.m_Scripts.Add(script);
            return script;
        }

        /// <summary>
        /// 删除一个小规则
        /// </summary>
        /// <param name="AConditionExpression"></param>
        public void Remove(IConditionExpression AConditionExpression)
        {
            // Matches by reference, not by content, and removes only the first match; an
            // expression that is not in the list is ignored.
            for (int i = 0; i < m_Scripts.Count; ++i)
            {
                if (m_Scripts[i] == AConditionExpression)
                {
                    m_Scripts.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string PropName
        {
            get
            {
                return m_EntityItem.PropName;
            }
            set
            {
                m_EntityItem.PropName = value;
            }
        }
    }
}
