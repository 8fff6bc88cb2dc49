/*
 * Wraps a material colour sort entity and exposes its code, caption, hierarchy fields and ordering
 * index by delegation. It also holds in memory the colours filed under the sort. Colours enter
 * only through the internal Load method or the internal ColorList, which returns the same
 * ArrayList. They are read back through ColorCount and the indexer.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CMaterialColorSortItem : IMaterialColorSortItem
    {
        private CMaterialColorSortEntity m_EntityItem;
        /// <summary>
        /// Created with the object, so the list exists even when the entity comes from the second
        /// constructor.
        /// </summary>
        private ArrayList FColorList = new ArrayList();

        public CMaterialColorSortItem()
        {
            m_EntityItem = new CMaterialColorSortEntity();
        }

        public CMaterialColorSortItem(CMaterialColorSortEntity AEntityItem)
        {
            // Uses the supplied entity directly, and the colour list still starts empty.
            SetEntityItem(AEntityItem);
        }

        private void SetEntityItem(CMaterialColorSortEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }
        internal CMaterialColorSortEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        #region IMaterialColorSortItem 成员
        public int MinorIndex
        {
            get
            {
                return m_EntityItem.MinorIndex;
            }
            set
            {
                m_EntityItem.MinorIndex = value;
            }
        }

        public string ParentSortID
        {
            get
            {
              return  m_EntityItem.ParentSortID;
            }
            set
            {
                m_EntityItem.ParentSortID = value;
            }
        }
        public string Code
        {
            get
            {
                return m_EntityItem.Code;
            }
            set
            {
                m_EntityItem.Code = value;
            }
        }
        public string ID
        {
            get
            {
                return m_EntityItem.ID;
            }
            set
            {
                m_EntityItem.ID = value;
            }
        }

        public string Caption
        {
            get
            {
                return m_EntityItem.Caption;
            }
            set
            {
                m_EntityItem.Caption = value;
            }
        }

        //内部保存了颜色信息
        public int ColorCount
        {
            get
            {
                int result = 0;
                if (FColorList != null)
                {
                    result = FColorList.Count;
                }
                return result;
            }
        }

        /// <summary>
        /// Items are cast to CMaterialColor, so only that type may be put in the list through Load
        /// or ColorList.
        /// </summary>
        public IMaterialColor this[int AIndex]
        {
            get
            {
                return (CMaterialColor)FColorList[AIndex];
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so additions through it change ColorCount and
        /// the indexer.
        /// </summary>
        internal ArrayList ColorList
        {
            get
            {
                return FColorList;
            }
        }

        public bool HasChildren
        {
            get
            {
               return  m_EntityItem.HasChildren;
            }
            set
            {
                m_EntityItem.HasChildren = value;
            }
        }
        #endregion

        /// <summary>
        /// Appends without a duplicate check, so loading the same colour twice counts it twice.
        /// </summary>
        internal void Load(CMaterialColor AMaterialColor)
        {
            FColorList.Add(AMaterialColor);
        }
    }
}
