/*
 * Wraps a sort entity, passing MinorIndex, Code, ID, ParentID, Caption and HasChildren straight
 * through to it, and keeps beside it an in-memory list of the part defines filed under the sort.
 * The entity is either a fresh one or the one handed to the constructor, and GetEntityItem returns
 * that same reference to assembly code. The part define list is a cache, filled through Load or
 * AddPartDefine and searched by ID with FindPartDefine; nothing here stores it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDefineSortItem : IPartDefineSortItem
    {

        /// <summary>
        /// Every property reads and writes this entity, so a change shows at once to anything
        /// holding the same entity reference.
        /// </summary>
        private CPartDefineSortEntity m_EntityItem;


        public int MinorIndex
        {
            get
            {
                return this.m_EntityItem.MinorIndex;
            }
            set
            {
                m_EntityItem.MinorIndex = value;
            }
        }

        public string Code
        {
            get
            {
               return this.m_EntityItem.Code;
            }
            set
            {
                this.m_EntityItem.Code = value;
            }
        }

        public string ID
        {
            get
            {
                return this.m_EntityItem.ID;
            }
            set
            {
                this.m_EntityItem.ID = value;
            }
        }

        public string ParentID
        {
            get
            {
                return this.m_EntityItem.ParentID;
            }
            set
            {
                this.m_EntityItem.ParentID = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.m_EntityItem.Caption;
            }
            set
            {
                this.m_EntityItem.Caption = value;
            }
        }

        #region 附加功能
        /// <summary>
        /// Part define cache, kept apart from the entity.
        /// </summary>
        private ArrayList m_PartDefineList = new ArrayList();

        public int Count
        {
            get
            {
                return this.m_PartDefineList.Count;
            }
        }
        /// <summary>
        /// Casts to CPartDefine, so every entry must be one or the cast throws
        /// InvalidCastException.
        /// </summary>
        public IPartDefine this[int AIndex]
        {
            get
            {
                return (CPartDefine)this.m_PartDefineList[AIndex];
            }
        }

        public bool HasChildren
        {
            get
            {
                return this.m_EntityItem.HasChildren;
            }
            set
            {
                this.m_EntityItem.HasChildren = value;
            }
        }

        #endregion


        public CPartDefineSortItem()
        {
            m_EntityItem = new CPartDefineSortEntity();
        }

        /// <summary>
        /// The given entity is used as it is; a null one makes every property access throw.
        /// </summary>
        public CPartDefineSortItem(CPartDefineSortEntity AEntityItem)
        {
            SetEntityItem(AEntityItem);
        }

        private void SetEntityItem(CPartDefineSortEntity AEntityItem)
        {
            this.m_EntityItem = AEntityItem;
        }

        internal CPartDefineSortEntity GetEntityItem()
        {
            return this.m_EntityItem;
        }

        /// <summary>
        /// Adds to the cache like AddPartDefine, but without its null check on the list.
        /// </summary>
        internal void Load(CPartDefine APartDefine)
        {
            m_PartDefineList.Add(APartDefine);
        }

        #region 15

        /// <summary>
        /// Duplicates are allowed: adding the same object twice leaves it in the list twice.
        /// </summary>
        public void AddPartDefine(IPartDefine APartDefine)
        {
            if (this.m_PartDefineList == null)
            {
                m_PartDefineList = new ArrayList();
            }
            this.m_PartDefineList.Add(APartDefine);
        }
        /// <summary>
        /// ArrayList.Remove drops only the first matching entry and does nothing when there is
        /// none.
        /// </summary>
        public void RemovePartDefine(IPartDefine APartDefine)
        {
            this.m_PartDefineList.Remove(APartDefine);
        }
        /// <summary>
        /// Linear scan with IdEquals that stops at the first match; when none matches it returns
        /// false with define left null.
        /// </summary>
        public bool FindPartDefine(string id, out IPartDefine define)
        {
            bool lResult = false;
            define = null;
            if (m_PartDefineList != null)
            {
                for (int i = 0; i < m_PartDefineList.Count; i++)
                {
                    if (((CPartDefine)m_PartDefineList[i]).IdEquals(id))
                    {
                        define = (CPartDefine)m_PartDefineList[i];
                        lResult = true;
                        break;
                    }
                }
            }
            return lResult;
        }
        #endregion
    }
}
