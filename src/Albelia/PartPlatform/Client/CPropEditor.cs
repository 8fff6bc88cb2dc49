/*
 * Edits one property editor: its fields are read and written straight through a CPropEditorEntity,
 * and its value items are kept in a local list. The list is filled lazily through the value-item
 * bridge on the first read. Adds, removals and clears go to the bridge first and change the local
 * list only when the bridge reports success. AddValueItem and IsValueExist refuse or report values
 * that already exist, comparing them ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// 属性编辑实体类接口实现。
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CPropEditor : IPropEditor
	{
        private CPropEditorEntity m_EntityItem;

        /// <summary>
        /// Stays true after the first load attempt; nothing resets it.
        /// </summary>
        private bool m_IsLoad=false;
        private IPropValueItemBridge m_ValueItemBridge;
        /// <summary>
        /// Each entry is cast to CPropEditorValueItem when enumerated, so only that type may be
        /// stored here.
        /// </summary>
        private ArrayList m_List = new ArrayList();

        public int ItemCount
        {
            get
            {
                CheckIsLoad();
                return (m_List.Count);
            }
        }

        //品牌ID
        public string BrandID
        {
            get { return m_EntityItem.BrandID; } 
        }

        //属性ID
        public string EditorID
        {
            get { return m_EntityItem.EditorID; } 
        }

        //属性类型
        public PropertyEditorType EdtiorType
        {
            get { return m_EntityItem.EdtiorType; } 
            set {m_EntityItem.EdtiorType=value;}
        }

        //程序名称
        public string ProgramName
        {
            get { return m_EntityItem.ProgramName; }
            set { m_EntityItem.ProgramName = value; }
        }

        //编号
        public string EditorCode
        {
            get { return m_EntityItem.EditorCode; } 
            set {m_EntityItem.EditorCode=value;}
        }

        //是否推荐
        public bool IsPropose
        {
            get { return m_EntityItem.IsPropose; } 
            set {m_EntityItem.IsPropose=value;}
        }

		/// <summary>
		/// This constructor sets no bridge, so the methods that load or change value items need the
		/// other one.
		/// </summary>
		public CPropEditor()
		{
            m_EntityItem = new CPropEditorEntity();
		}

        public CPropEditor(IPropValueItemBridge APropValueItemBridge, CPropEditorEntity AEntityItem)
		{
			SetEntityItem(AEntityItem);

            m_ValueItemBridge = APropValueItemBridge;
		}
		
        private void SetEntityItem(CPropEditorEntity AEntityItem)
		{
			m_EntityItem = AEntityItem;
		}

		internal CPropEditorEntity GetEntityItem()
		{
            return m_EntityItem;
		}

        /// <summary>
        /// Compares against every loaded item, ignoring case; an empty list gives false.
        /// </summary>
        public bool IsNewValueExist(string AValue)
        {
            CheckIsLoad();

            foreach (CPropEditorValueItem o in m_List)
            {
                if (o.Value.Equals(AValue, StringComparison.OrdinalIgnoreCase))
                    return (true);
            }

            return (false);
        }

        //检测要修改的值是否有存在重复
        public bool IsValueExist(IPropEditorValueItem AChangedItem, string ANewValue)
        {
            CheckIsLoad();

            foreach (CPropEditorValueItem o in m_List)
            {
                // The reference comparison skips the item being edited, so keeping its own value
                // is not a duplicate. Example: with items "A" and "b", renaming "A" to "a" gives
                // false, and renaming "b" to "A" gives true.
                if (o == AChangedItem)
                    continue;

                if (o.Value.Equals(ANewValue, StringComparison.OrdinalIgnoreCase))
                    return (true);
            }

            return (false);
        }

        public IPropEditorValueItem AddValueItem(string AValue, string ADisplayName)
        {
            IPropEditorValueItem oItem = null;

            // IsNewValueExist also triggers the lazy load, so the duplicate check sees the stored
            // items before the bridge is asked to add. A duplicate and a bridge failure both
            // return null.
            if (!IsNewValueExist(AValue))
            {
                oItem = m_ValueItemBridge.AddValueItem(EditorID, AValue, ADisplayName);

                if (oItem != null)
                    m_List.Add(oItem);
            }

            return (oItem);
        }

        public bool SaveValueItem(IPropEditorValueItem AValueItem)
        {
            return (m_ValueItemBridge.SaveValueItem(AValueItem));
        }

        public bool RemoveValueItem(IPropEditorValueItem AValueItem)
        {
            // Neither this method nor Clear loads the list first; removing from a list not yet
            // loaded leaves it unchanged.
            bool bRet = m_ValueItemBridge.RemoveValueItem(AValueItem);

            if (bRet)
                m_List.Remove(AValueItem);

            return bRet;
        }

        public bool Clear()
        {
            bool bRet = m_ValueItemBridge.ClearValueItems(EditorID);

            if (bRet)
                m_List.Clear();

            return (bRet);
        }
      
        public IPropEditorValueItem GetValueItems(int AValueItemIndex)
        {
            CheckIsLoad();

            CPropEditorValueItem oItem = null;

            // ItemCount repeats the load check, which does nothing after the first time.
            if (AValueItemIndex >= 0 && AValueItemIndex < ItemCount)
                oItem = (CPropEditorValueItem)(m_List[AValueItemIndex]);

            return (oItem);
        }

        private void CheckIsLoad()
        {
            if (!m_IsLoad)
            {
                // The flag is set before the bridge call, so a load that throws is not attempted
                // again.
                m_IsLoad = true;
                m_ValueItemBridge.LoadValueItems(EditorID, m_List);
            }
        }
	}
}
