/*
 * An ordered list of property definitions owned by a part definition. Lookups by name fall back to
 * the owner's prototype when no local entry matches, so a definition sees its prototype's
 * properties without copying them, and a local entry with the same name shadows the prototype's.
 * Count, Items, enumeration, deletion and the reordering helpers work on local entries only; Find,
 * the string indexer and GetPropertyDefine also search the prototype chain.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;


using quaveTia.Common ;


namespace Albelia.PartPlatform.Common.PartModel
{
    [ClassInterface(ClassInterfaceType.None)]
  	[Serializable()]
	public  class CPropertyDefineList :IPropertyDefineList
	{	
        /// <summary>
        /// Null when built with the parameterless constructor, which turns off the prototype
        /// fallback in Find.
        /// </summary>
        private CPartDefine m_Owner;
		/// <summary>
		/// Untyped list; Items, Find and BlurDeleteByPropName cast entries to CPropertyDefine, so
		/// an entry of another IPropertyDefine type makes them throw.
		/// </summary>
		private ArrayList m_PropertyDefines = new ArrayList();

        public CPropertyDefineList()
         {     
         }

        public CPropertyDefineList(CPartDefine AOwner)
        {
             m_Owner = AOwner;
        }

        #region IPropertyDefineList 成员

        public int Count
        {
            get
            {
                return m_PropertyDefines.Count;
            }
        }
        /// <summary>
        /// Throws when the name is found neither locally nor in the prototype; GetPropertyDefine
        /// returns null in that case instead.
        /// </summary>
        public IPropertyDefine this[string AName]
        {
            get
            {
                IPropertyDefine  obj;
                if (Find(AName, out obj))
                {
                    return obj;
                }
                else
                {
                    throw (new Exception(string.Format("Property Define[{0}] not Exist", AName) ));
                }
            }
        }

        public IPropertyDefine Items(int AIndex)
        {
            return (CPropertyDefine)m_PropertyDefines[AIndex];
        }

        public void Add(IPropertyDefine Item)
        {
            m_PropertyDefines.Add(Item);
        }

        public void Delete(IPropertyDefine AItem)
        {
            m_PropertyDefines.Remove(AItem);          
        }

        /// <summary>
        /// Deletes every local entry whose name contains the text, compared case-sensitively:
        /// "width" removes "width" and "inner_width" but not "Width". Runs from the end so removals
        /// do not shift entries not yet visited. The empty-text guard matters because IndexOf("")
        /// returns 0 and would match every name.
        /// </summary>
        public void BlurDeleteByPropName(string ABlurPropName)
        {
            if (ABlurPropName == null || ABlurPropName == string.Empty)
            {
                return;
            }
            CPropertyDefine obj = null;
            for (int i = m_PropertyDefines.Count - 1; i >= 0; i--)
            {
                obj = (CPropertyDefine)m_PropertyDefines[i];
                if (obj.Name.IndexOf(ABlurPropName) >= 0)
                {
                    this.Delete(obj);
                }

            }
        }
        /// <summary>
        /// Searches local entries with NameEquals and returns the first match. Otherwise it asks
        /// the prototype's own list, which can in turn fall back to its prototype.
        /// </summary>
        public bool  Find( string AName ,out IPropertyDefine  AProp)
        {
            bool result = false;
            AProp = null;
            foreach (CPropertyDefine propList in m_PropertyDefines)
            {
                if (propList.NameEquals(AName))
                {
                    AProp = propList;
                    return true;
                }
            }
            //查找原型上的属性
            if (m_Owner != null && m_Owner.Prototype != null)
            {
                result = m_Owner.Prototype.PropertyDefines.Find(AName, out AProp);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public CPropertyDefine GetPropertyDefine(string strName)
        {

            IPropertyDefine obj = null;
            if (Find(strName, out obj))
            {
                return (CPropertyDefine)obj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Yields local entries only, in list order; prototype entries are not included.
        /// </summary>
        public IEnumerator GetEnumerator()
        {

            for (int i = 0; i < m_PropertyDefines.Count; i++)
            {
                yield return m_PropertyDefines[i];
            }
        }


        /// <summary>这个方法未经过测试，可能存在错误
		/// 交换两个指定位置的子件
		/// </summary>
		/// <param name="AIndex1">第一个子件位置，如果为负数则不进行任何操作</param>
		/// <param name="AIndex2">第二个子件位置，如果大于等于子件总数则不进行任何操作</param>
        public void ExchangeAt(int AIndex1, int AIndex2)
        {
            // Only AIndex1 < 0 and AIndex2 >= Count are caught; any other out-of-range index
            // throws ArgumentOutOfRangeException from the list. Equal indexes leave the list
            // unchanged.
            IPropertyDefine obj1;
            IPropertyDefine obj2;
            if (AIndex1 < 0 || AIndex2 >= m_PropertyDefines.Count)
            {
                return;
            }
            //将两个对象先后取出引用
            obj1 = (IPropertyDefine)m_PropertyDefines[AIndex1];
            obj2 = (IPropertyDefine)m_PropertyDefines[AIndex2];

            //交换对象引用
            IPropertyDefine TempPropertyDefineTree = obj1;
            obj1 = obj2;
            obj2 = TempPropertyDefineTree;
            m_PropertyDefines[AIndex1] = obj1;
            m_PropertyDefines[AIndex2] = obj2;
        }

        /// <summary>这个方法未经过测试，可能存在错误
		/// 交换两个指定的子件
		/// </summary>
		/// <param name="AItem1">第一个指定的子件引用，如果为空则不进行任何操作</param>
		/// <param name="AItem2">第二个指定的子件引用，如果为空则不进行任何操作</param>
        public void Exchange(IPropertyDefine AItem1, IPropertyDefine AItem2)
        {
            // Swaps only when both items are found in the local list; definitions that come only
            // from the prototype are left alone.
            if (CCommonOperation.CheckMethodParameters(AItem1, AItem2))
            {
                //交换两个子件
                int index1 = m_PropertyDefines.IndexOf(AItem1);
                int index2 = m_PropertyDefines.IndexOf(AItem2);
                if (index1 >= 0 && index2 >= 0)
                {
                    this.ExchangeAt(index1, index2);
                }
            }
        }

        /// <summary>这个方法未经过测试，可能存在错误
		/// 在指定的位置插入一个元素
		/// </summary>
		/// <param name="AIndex">子件的位置，如果超出范围则不进行任何操作</param>
		/// <param name="AItem">待插入的元素</param>
        public void Insert(int AIndex, IPropertyDefine AItem)
        {
            // Only indexes below Count are used, so with 3 entries Insert(3, x) adds nothing; a
            // negative index throws from the list.
            if (AIndex < m_PropertyDefines.Count)
            {
                m_PropertyDefines.Insert(AIndex, AItem);
            }
        }


        /// <summary>这个方法未经过测试，可能存在错误
		/// 将某项移动到指定位置
		/// </summary>
		/// <param name="ASourceIndex">指定项的索引</param>
		/// <param name="ATargetIndex">移动的目标位置</param>
        public void MoveAt(int ASourceIndex, int ATargetIndex)
        {
            // The target index is applied after removal: in [a,b,c,d], MoveAt(0, 2) removes a to
            // give [b,c,d] and then inserts it at 2, giving [b,c,a,d]. With Count 4, target 3 is
            // allowed and appends after removal.
            IPropertyDefine SourcePropertyDefineTree;
            if (ASourceIndex < 0 || ATargetIndex >= m_PropertyDefines.Count)
            {
                return;
            }

            //取出对象，并从列表中删除
            SourcePropertyDefineTree = (IPropertyDefine)m_PropertyDefines[ASourceIndex];

            //实现移动动作
            m_PropertyDefines.Remove(SourcePropertyDefineTree);
            m_PropertyDefines.Insert(ATargetIndex, SourcePropertyDefineTree);
        }

        /// <summary>这个方法未经过测试，可能存在错误
		/// 将指定的引用移动到指定位置
		/// </summary>
		/// <param name="ATargetIndex">移动的目标位置</param>
		/// <param name="AItem">指定项的引用</param>
        public void Move(int ATargetIndex, IPropertyDefine AItem)
        {
            if (ATargetIndex >= m_PropertyDefines.Count)
            {
                return;
            }
            //求出用户希望移动的对象的位置
            int ASourceIndex;
            // IndexOf returns -1 for an item not in the local list, and MoveAt then returns
            // without change.
            ASourceIndex = m_PropertyDefines.IndexOf(AItem);

            this.MoveAt(ASourceIndex, ATargetIndex);
        }
        #endregion
    }
}
