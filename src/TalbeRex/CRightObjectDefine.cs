/*
 * Acts as the row-backed controller for one right object: each property reads or writes a column
 * of base.Row, converting values through ExConvert. It borrows a right manager and a role-right
 * relation manager from the child table given to its constructor. It keeps the rights and roles
 * tied to its RightObjectCode in lists that load on first request. Refresh, CancelEdit and
 * CancelRightEdit clear those lists and reset their flags, so the next Get call reloads them from
 * the managers.
 */
using quaveTia.Common;
using System;
using System.Collections.Generic;
using Albelia.Common;

namespace TalbeRex
{
    public class CRightObjectDefine : CBaseControllerEx
    {
        private CRightManager m_RightManager = null;
        private CRoleRightRelationManager m_RoleRightObjectManager = null;
        /// <summary>
        /// These flags tell GetRightList and GetRoleList whether their cached list is already
        /// filled. They are reset together with the lists they guard.
        /// </summary>
        private bool m_IsLoadedRight = false;
        private bool m_IsLoadedRole = false;

        public long RID
        {
            set
            {
                base.Row[TRightObjectTable.RID] = value;
            }
            get
            {
                return ExConvert.ToInt64(base.Row[TRightObjectTable.RID]);
            }
        }
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(base.Row[TRightObjectTable.SN]);
            }
            set
            {
                base.Row[TRightObjectTable.SN] = value;
            }
        }
        /// <summary>
        /// 产品ID
        /// </summary>
        public string AppID
        {
            get
            {
                return base.Row[Albelia.Common.TRightObjectTable.AppID].ToString();
            }
            set
            {
                base.Row[Albelia.Common.TRightObjectTable.AppID] = value;
            }
        }
        public long RightObjectCode
        {
            get { return ExConvert.ToInt64(base.Row[TRightObjectTable.RightObjectCode]); }
            set { base.Row[TRightObjectTable.RightObjectCode] = value; }
        }
        public string Key
        {
            get
            {
                return base.Row[TRightObjectTable.Key].ToString();
            }
            set
            {
                base.Row[TRightObjectTable.Key] = value;
            }
        }
        public string DisplayName
        {
            get { return base.Row[TRightObjectTable.Name].ToString(); }
            set { base.Row[TRightObjectTable.Name] = value; }
        }
        public EPlatformType PlatformType
        {
            // PlatformType is stored as an Int32 column and cast back to the enum. A stored number
            // with no named member still casts without error.
            get { return (EPlatformType)ExConvert.ToInt32(base.Row[TRightObjectTable.PlatformType]); }
            set { base.Row[TRightObjectTable.PlatformType] = (Int32)value; }
        }
        public bool IsActivate
        {
            get { return ExConvert.ToBoolean(base.Row[TRightObjectTable.IsActivate]); }
            set { base.Row[TRightObjectTable.IsActivate] = value; }
        }
        public string Remark
        {
            get { return base.Row[TRightObjectTable.Remark].ToString(); }
            set { base.Row[TRightObjectTable.Remark] = value; }
        }

        /// <summary>
        /// These cache lists are filled by GetRightList and GetRoleList and edited by Add and
        /// DeleteRight.
        /// </summary>
        CRoleRightRelationList m_RoleList = new CRoleRightRelationList();
        CRightList m_RightList = new CRightList();

        public CRightObjectDefine()
        { }

        /// <summary>
        /// The managers are looked up by table name in the Hashtable. A missing key yields null,
        /// and later calls on that manager then throw. The parameterless constructor leaves both
        /// managers null.
        /// </summary>
        public CRightObjectDefine(ISysConfigRole ASysConfigRole, System.Collections.Hashtable AChildTable)
            : base(ASysConfigRole)
        {
            m_RightManager = (CRightManager)AChildTable[TRightListTable.TableName];
            m_RoleRightObjectManager = (CRoleRightRelationManager)AChildTable[TRoleRightsRelationTable.TableName];
        }

        /// <summary>
        /// Creates a right through the manager, links it to this object's RightObjectCode, marks it
        /// active and appends it to the cached list. If rights were not loaded yet, the next
        /// GetRightList clears the list and reloads it from the manager.
        /// </summary>
        public CRightDefine Add()
        {
            CRightDefine tmpDefine = m_RightManager.CreateRightDefine();
            if (tmpDefine != null)
            {
                tmpDefine.RightObjectCode = this.RightObjectCode;
                tmpDefine.IsActivate = true;
                m_RightList.Add(tmpDefine);
            }
            return tmpDefine;
        }

        public bool DeleteRight(CRightDefine AObject)
        {
            // The right leaves the cached list only when the manager reports a successful delete.
            bool tmpResult = m_RightManager.Delete(AObject);
            if (tmpResult)
            {
                m_RightList.Remove(AObject);
            }
            return tmpResult;
        }

        /// <summary>
        /// Searches the manager by RID, not the cached m_RightList.
        /// </summary>
        public CRightDefine FindRight(long ARID)
        {
            return m_RightManager.Find(ARID);
        }

        public CRightList GetRightList()
        {
            if (!m_IsLoadedRight)
            {
                m_RightList.Clear();
                // The list is cleared, then filled through ref by the manager for this
                // RightObjectCode, and the flag is set only after the fill returns.
                m_RightManager.GetRightList(this.RightObjectCode, ref m_RightList);
                m_IsLoadedRight = true;
            }
            return m_RightList;
        }

        public CRoleRightRelationList GetRoleList()
        {
            if (!m_IsLoadedRole)
            {
                // No Clear is done here, so the list holds whatever QueryRoleByRightObject leaves
                // in it.
                m_RoleRightObjectManager.QueryRoleByRightObject(this.RightObjectCode, ref m_RoleList);
                m_IsLoadedRole = true;
            }
            return m_RoleList;
        }

        public override void Refresh()
        {
            base.Refresh();
            // m_IsLoaded is a flag from the base controller and is reset alongside this class's
            // own two flags.
            m_IsLoaded = false;
            m_IsLoadedRight = false;
            m_IsLoadedRole = false;
            m_RoleList.Clear();
            m_RightList.Clear();
        }

        public override void CancelEdit()
        {
            // The order is the base cancel first, then the cached lists and flags are reset and
            // the right manager's edits are cancelled. Last, RejectChanges restores this row's
            // original column values.
            base.CancelEdit();
            m_IsLoaded = false;
            m_IsLoadedRight = false;
            m_IsLoadedRole = false;
            m_RoleList.Clear();
            m_RightList.Clear();
            m_RightManager.CancelEdit();
            base.Row.RejectChanges();
        }

        /// <summary>
        /// Resets only the rights side. The role cache, its flag and this object's row stay as they
        /// are.
        /// </summary>
        public void CancelRightEdit()
        {
            m_IsLoadedRight = false;
            m_RightList.Clear();
            m_RightManager.CancelEdit();
        }

        /// <summary>
        /// Copies only Key, Name and Remark. RID, SN, AppID, RightObjectCode, PlatformType and
        /// IsActivate keep their current values.
        /// </summary>
        public void ConvertDataToObject(SRightObjectDefine ASource)
        {
            this.Key = ASource.Key;
            this.DisplayName = ASource.Name;
            this.Remark = ASource.Remark;
        }
    }
}
