/*
 * Keeps the brand's list of property editors and their value items, backed by CPropEditorService.
 * The editor list is loaded lazily: most lookups and Add call CheckIsLoad, which fills m_List once
 * from the service until Refresh clears it. Add and Remove call the service first and change the
 * cached list only when it succeeds. The value-item methods go straight to the service and cache
 * nothing. Service calls report through the shared m_ErrorObj, which each method then hands to
 * ErrorTransact.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CPropEditorManager : CBaseClientBrand, IPropEditorManager, IPropValueItemBridge
    {
        /// <summary>
        /// Pseudo editor code that GetEditorNames lists first; GetIDByCode maps it to an empty ID
        /// and CheckIsNoneProp recognises it.
        /// </summary>
        private static string m_DefaultNonePropStr = "NONE";
        /// <summary>
        /// Label that GetEditorNames appends when more than one editor exists, and that
        /// CheckIsCompoundProp matches ignoring case.
        /// </summary>
        private static string m_CompoundPropStr = "组合属性编辑器";

        private CPropEditorService m_Svc;
        /// <summary>
        /// False until the first load; Refresh resets it so the next access reloads from the
        /// service.
        /// </summary>
        private bool m_IsLoad;
        #region 构造



        public CPropEditorManager(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess, string ABriandID)
            : base(ASysConfigRole, ABriandID, ADataAccess)
        {
            // The service is bound to this manager's BrandID and its m_DataSvc.
            m_Svc = new CPropEditorService(ASysConfigRole,this.BrandID, m_DataSvc);
        }
        #endregion

        #region 刷新
        public void Refresh()
        {
            // Clears the cache and the flag without reloading; the next lookup triggers the load.
            if (m_List != null) m_List.Clear();
            m_IsLoad = false;
        }
        #endregion

        //属性服务
        private CPropEditorService Svc
        {
            get { return m_Svc; }
        }

        #region PropEditors
        #region Count
        public int Count
        {
            get
            {
                //延迟加载
                CheckIsLoad();
                // Reading Count loads the list on first use.
                return m_List.Count;
            }
        }
        #endregion

        #region GetPropEditors
        public IPropEditor GetPropEditors(int APropEditorIndex)
        {
            CheckIsLoad();
            CPropEditor returnValue = null;

            // Out-of-range indexes, including negative ones, return null instead of throwing.
            if (APropEditorIndex >= 0 && APropEditorIndex < this.Count)
            {
                returnValue = (CPropEditor)m_List[APropEditorIndex];
            }
            return returnValue;
        }
        #endregion

        #region GetPropEditorByCode
        public IPropEditor GetPropEditorByCode(string ACode)
        {
            CheckIsLoad();
            CPropEditor returnValue = null;

            // A null or empty code returns null; otherwise the first editor whose code matches,
            // ignoring case, wins.
            if (ACode != null && ACode != string.Empty)
            {
                foreach (CPropEditor PropEditor in m_List)
                {
                    if (PropEditor.EditorCode.Equals(ACode, StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = PropEditor;
                        break;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region GetPropEditorByID
        public IPropEditor GetPropEditorByID(string AEditorID)
        {
            CheckIsLoad();
            CPropEditor returnValue = null;

            // Applies the same rule as the code lookup, but to editor IDs.
            if (AEditorID != null && AEditorID != string.Empty)
            {
                foreach (CPropEditor PropEditor in m_List)
                {
                    if (PropEditor.EditorID.Equals(AEditorID, StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = PropEditor;
                        break;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region Add
        public IPropEditor Add(string APropEditorCode)
        {
            CheckIsLoad();
            CPropEditor returnValue = null;
            // A code that is already present, compared ignoring case, skips the service and
            // returns null; for example, adding "Color" when "COLOR" exists.
            if (IsNewCodeExist(APropEditorCode) == false)
            {
                CPropEditorEntity NewPropEditorEntity =
                    Svc.NewPropEditor(APropEditorCode,ref m_ErrorObj);
                CheckError(m_ErrorObj);

                // The new editor joins the cached list only when the service returned an entity.
                if (NewPropEditorEntity != null)
                {
                    returnValue = new CPropEditor(this, NewPropEditorEntity);
                    m_List.Add(returnValue);
                }
            }
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }
        #endregion

        #region RemoveByCode
        public bool RemoveByCode(string APropEditorCode)
        {
            return Remove(APropEditorCode);
        }
        #endregion

        #region IPropEditorManager 成员

        public bool Remove(string APropEditorCode)
        {
            CheckIsLoad();
            bool returnValue = false;
            // FindPropEditor compares codes with ==, which is case-sensitive unlike the lookups
            // above, so "color" does not find "Color" here.
            CPropEditor PropEditor = FindPropEditor(APropEditorCode);
            if (PropEditor != null)
            {
                returnValue = Remove(PropEditor);
            }
            return returnValue;
        }

        #endregion

        #region IPropEditorManager 成员

        public bool Remove(IPropEditor APropEditor)
        {
            // The argument must be a CPropEditor, or the cast throws; this overload does not
            // trigger the lazy load.
            CPropEditorEntity PropEditorEntity =
                ((CPropEditor)APropEditor).GetEntityItem();
            bool returnValue = Svc.RemovePropEditotr(PropEditorEntity, ref m_ErrorObj);
            CheckError(m_ErrorObj);
            // The cached list drops the editor only after the service reports success.
            if (returnValue)
            {
                m_List.Remove(APropEditor);
            }
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }

        #endregion

        #region IPropEditorManager 成员

        public bool Save(IPropEditor APropEditorItem)
        {
            // Persists the editor's entity through the service and leaves the cached list
            // unchanged.
            CPropEditorEntity PropEditorEntity =
                 ((CPropEditor)APropEditorItem).GetEntityItem();
            bool returnValue = Svc.SavePropEditor(PropEditorEntity,ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }

        #endregion

        #region GetEditorNames
        public string GetEditorNames()
        {
            CheckIsLoad();
            string returnValue = string.Empty;
            // Example: editors "A" and "B" give "NONE,A,B,", which is trimmed to "NONE,A,B" before
            // the compound label is appended. One editor gives "NONE,A", and none gives an empty
            // string.
            if (this.Count > 0)
            {
                returnValue = m_DefaultNonePropStr + ",";
                foreach (CPropEditor PropEditor in m_List)
                {
                    returnValue = returnValue + PropEditor.EditorCode + ",";
                }
                // Drops the trailing comma left by the loop.
                returnValue = returnValue.Substring(0, returnValue.Length - 1);
                if (Count > 1)
                {
                    returnValue = returnValue + "," + m_CompoundPropStr;
                }
            }
            return returnValue;
        }
        #endregion

        #region IsNewCodeExist
        /// <summary>
        /// Reads m_List as it stands without triggering the load, so it relies on a caller such as
        /// Add having loaded it already.
        /// </summary>
        public bool IsNewCodeExist(string APropEditorCode)
        {
            bool returnValue = false;
            foreach (CPropEditor PropEditor in m_List)
            {
                if (PropEditor.EditorCode.Equals(APropEditorCode, StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }
        #endregion

        #region IsCodeExist
        public bool IsCodeExist(IPropEditor AChangedEditor, string ANewPropEditorCode)
        {
            bool returnValue = false;
            foreach (CPropEditor PropEditor in m_List)
            {
                // Skips the editor being renamed, by reference, so its own current code does not
                // count as a clash.
                if (AChangedEditor != PropEditor)
                {
                    if (PropEditor.EditorCode.Equals(ANewPropEditorCode, StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region GetCodeByID
        public string GetCodeByID(string AEditorID)
        {
            CheckIsLoad();
            // An unknown ID yields an empty string, not null.
            string returnValue = string.Empty;
            foreach (CPropEditor PropEditor in m_List)
            {
                if (PropEditor.EditorID.Equals(AEditorID, StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = PropEditor.EditorCode;
                    break;
                }
            }
            return returnValue;
        }
        #endregion

        #region GetIDByCode
        public string GetIDByCode(string AEditorCode)
        {
            CheckIsLoad();
            string returnValue = string.Empty;
            // The NONE code maps to an empty ID without searching the list.
            if (m_DefaultNonePropStr.Equals(AEditorCode, StringComparison.OrdinalIgnoreCase) == false)
            {
                foreach (CPropEditor PropEditor in m_List)
                {
                    if (PropEditor.EditorCode.Equals(AEditorCode, StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = PropEditor.EditorID;
                        break;
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region CheckIsNoneProp
        public bool CheckIsNoneProp(string AEditorCode)
        {
            // True only for "NONE", ignoring case; a null code gives false.
            return m_DefaultNonePropStr.Equals(AEditorCode, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        //CheckIsCompoundProp
        public bool CheckIsCompoundProp(string AEditorCode)
        {
            return (m_CompoundPropStr.Equals(AEditorCode, StringComparison.OrdinalIgnoreCase));
        }

        #region FindPropEditor
        private CPropEditor FindPropEditor(string AEditorCode)
        {
            CPropEditor returnValue = null;
            foreach (CPropEditor PropEditor in m_List)
            {
                if (PropEditor.EditorCode == AEditorCode)
                {
                    returnValue = PropEditor;
                    break;
                }
            }
            return returnValue;
        }
        #endregion

        #region CheckIsLoad
        private void CheckIsLoad()
        {
            if (m_IsLoad == false)
            {
                // The flag is set before loading, so a failed load is not retried until Refresh.
                m_IsLoad = true;
                //Load
                CPropEditorEntity[] PropEditorEntities = Svc.LoadPropEditorToList(ref m_ErrorObj);
                this.CheckError(m_ErrorObj);

                // Each loaded entity is wrapped in a CPropEditor that keeps a reference back to
                // this manager.
                if (PropEditorEntities != null)
                {
                    CPropEditor tmpPropEditor = null;
                    foreach (CPropEditorEntity PropEditorEntity in PropEditorEntities)
                    {
                        tmpPropEditor = new CPropEditor(this, PropEditorEntity);
                        m_List.Add(tmpPropEditor);
                    }
                }
            }
            // Runs on every call, including when the list is already loaded, so it processes
            // whatever m_ErrorObj currently holds.
            ErrorTransact(m_ErrorObj);
        }
        #endregion
        #endregion


        #region IPropValueItemBridge 成员

      

        #region ItemValues
        public IPropEditorValueItem AddValueItem(string AEditorID, string AValue, string ADisplayName)
        {
            CPropEditorValueItem returnValue = null;

            // A null display name is stored as an empty string, so the service and the new item
            // get the same value.
            if (ADisplayName == null)
            {
                ADisplayName = string.Empty;
            }

            CPropEditorValueItemEntity ItemValueEntity =
                m_Svc.AddValueItemToEditor(AEditorID, AValue, ADisplayName, ref m_ErrorObj);

            if (ItemValueEntity != null)
            {
                // The returned item keeps the entity, which SaveValueItem and RemoveValueItem
                // later read back through GetEntityItem.
                returnValue = new CPropEditorValueItem(ItemValueEntity.ID,
                    BrandID, AEditorID, AValue, ADisplayName,ItemValueEntity);
            }
            else
            {
                // Errors are checked only when the service returns no entity.
                CheckError(m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }

        public bool SaveValueItem(IPropEditorValueItem AValueItem)
        {

            // The argument must be a CPropEditorValueItem, or the cast throws.
            CPropEditorValueItemEntity PropEditValueItemEntity = ((CPropEditorValueItem)AValueItem).GetEntityItem();

            bool returnValue = m_Svc.SavePropEditValueItem(PropEditValueItemEntity, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }
        #endregion

        #region ItemValuesManager
        public bool RemoveValueItem(IPropEditorValueItem AValueItem)
        {
            CPropEditorValueItemEntity PropEditValueItemEntity = ((CPropEditorValueItem)AValueItem).GetEntityItem();
            bool returnValue = m_Svc.RemovePropEditotrsValueItem(PropEditValueItemEntity, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }

        public bool ClearValueItems(string AEditorID)
        {
            // Removes all value items of the editor in one service call; nothing is cached here,
            // so there is nothing local to clear.
            bool returnValue = m_Svc.RemovePropEditotrsAllValueItem(AEditorID, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return returnValue;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so calling twice duplicates the items.
        /// </summary>
        public void LoadValueItems(string AEditorID,ArrayList ACachList)
        {
            CPropEditorValueItemEntity[] PropEditorValueItemEntities = 
                m_Svc.LoadPropEditorValueItemsToList(AEditorID, ref m_ErrorObj);

            if (PropEditorValueItemEntities != null)
            {
                CPropEditorValueItem tmpPropEditorValueItem = null;
                foreach (CPropEditorValueItemEntity propEditorValueItemEntity in PropEditorValueItemEntities)
                {
                    // These items are built from the entity's fields without passing the entity
                    // itself, unlike those from AddValueItem.
                    tmpPropEditorValueItem = new CPropEditorValueItem(propEditorValueItemEntity.ID,
                        propEditorValueItemEntity.BrandID,
                        propEditorValueItemEntity.EditorID,
                        propEditorValueItemEntity.Value,
                        propEditorValueItemEntity.DisplayName);
                    ACachList.Add(tmpPropEditorValueItem);
                }
            }
            ErrorTransact(m_ErrorObj);
        }
        #endregion
        #endregion

    }
}
