/*
 * Stores property expressions in an ArrayList and finds them by property name without regard to
 * case. Add(IPropertyDefine) looks the name up with FindIndex and returns the existing expression
 * or appends a new one, so that path never adds a second entry for a name. Add(IPropExpression)
 * appends without any check. The indexer, GetPropExpression and the enumerator cast entries to
 * CPropExpression.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using quaveTia.Common;


namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable,System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPropertyExpressionList : IPropertyExpressionList
    {
        private ArrayList m_List;

        #region	生命周期
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPropertyExpressionList()
        {
            m_List = new ArrayList();
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        ~CPropertyExpressionList()
        {
        }
        #endregion

        #region	IPropertyExpressionList接口实现
        /// <summary>
        /// 返回属性个数
        /// </summary>
        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }

        /// <summary>
        /// 按索引返回属性
        /// </summary>
        /// <param name="AIndex">属性索引</param>
        public IPropExpression this[int AIndex]
        {
            get
            {
                // Entries added through Add(IPropExpression) that are not CPropExpression fail
                // this cast with InvalidCastException.
                return (CPropExpression)(m_List[AIndex]);
            }
        }

        /// <summary>
        /// 判断属性是否已经存在
        /// </summary>
        /// <param name="APropExpression">属性</param>
        public bool IsExist(CPropExpression APropExpression)
        {
            // Contains uses the expression's Equals, unlike the name-based FindIndex overloads.
            return m_List.Contains(APropExpression);
        }
        public IPropExpression Add(IPropertyDefine APropDefine)
        {
            CPropExpression result;
            int tmpPos = 0;

            // An existing expression with the same name is returned as is; a new one is built from
            // the definition's name alone.
            if (FindIndex(APropDefine, out tmpPos))
            {
                result = (CPropExpression)(this[tmpPos]);
            }
            else
            {
                result = new CPropExpression(APropDefine.Name);
                m_List.Add(result);
            }
            return result;
        }

        public void Add(IPropExpression APropExpress)
        {
            // Through this overload two entries can share a name, and FindIndex then returns the
            // first of them.
            this.m_List.Add(APropExpress);
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        public void Clear()
        {
            m_List.Clear();
        }

        /// <summary>
        /// 根据属性的定义返回属性索引
        /// </summary>
        /// <param name="APropDefine">属性定义</param>
        public bool FindIndex(IPropertyDefine APropDefine, out int AIndex)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                // Both names are lowered with the current culture, whereas the string overload
                // compares with InvariantCultureIgnoreCase.
                if (((CPropExpression)(m_List[i])).PropName.ToLower().Equals(APropDefine.Name.ToLower()))
                {
                    AIndex = i;
                    return true;
                }
            }
            AIndex = -1;
            return false;
        }

        /// <summary>
        /// 根据属性名返回属性索引
        /// </summary>
        /// <param name="APropName">属性名</param>
        public bool FindIndex(string APropName, out int AIndex)
        {
            // A null name matches nothing: the result is false with AIndex set to -1.
            if (APropName != null)
            {
                for (int i = 0; i < m_List.Count; i++)
                {
                    if (((CPropExpression)(m_List[i])).PropName.Equals(APropName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        AIndex = i;
                        return true;
                    }
                }
            }
            AIndex = -1;
            return false;
        }

        /// <summary>
        /// 根据属性的定义返回属性表达式对象
        /// </summary>
        /// <param name="APropDefine">属性定义</param>
        public IPropExpression GetPropExpression(IPropertyDefine APropDefine)
        {
            CPropExpression result;
            int tmpPos = 0;

            if (FindIndex(APropDefine, out tmpPos))
            {
                result = (CPropExpression)(this[tmpPos]);
            }
            else
            {
                // A missing name gives null rather than a new expression, unlike
                // Add(IPropertyDefine).
                result = null;
            }
            return result;
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="APropDefine">属性定义</param>
        public void Remove(IPropertyDefine APropDefine)
        {
            int tmpPos = 0;
            // Only the first entry with a matching name is removed.
            if (FindIndex(APropDefine, out tmpPos))
            {
                m_List.RemoveAt(tmpPos);
            }
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="APropExpression">属性表达式</param>
        public void Remove(IPropExpression APropExpression)
        {
            m_List.Remove(APropExpression);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Indexes the live list on each step, so removing entries during enumeration shifts
            // later items.
            for (int i = 0; i < this.m_List.Count; i++)
            {
                yield return (CPropExpression)this.m_List[i];
            }
        }
        #endregion
    }
}
