/*
 * Keeps role-to-permission assignments in a local DataTable keyed by RID. CreateRoleRight adds new
 * entries with a local RID and SN, and UpdateID later replaces the RID with the server's.
 * GetRoleRightList reads back the entries for one role and one function item.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
    public class CRoleRightManager : CBaseManagerTemplateEx<CRoleRightDefine>
    {
        #region construction

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRoleRightManager() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">角色对象</param>
        public CRoleRightManager(ISysConfigRole ASysConfigRole)
            : base(TRoleRightList.TableName, ASysConfigRole)
        {
        }
        #endregion

        protected override void CreateSchema()
        {
            CreateTable();
            m_DataTable.Columns.Add(TRoleRightList.RID, typeof(System.Int64));
            m_DataTable.Columns.Add(TRoleRightList.SN, typeof(System.Int64));
            m_DataTable.Columns.Add(TRoleRightList.RightObjectCode, typeof(System.Int64));//功能项目代码
            m_DataTable.Columns.Add(TRoleRightList.RoleCode, typeof(System.Int64));//功能项角色代码
            m_DataTable.Columns.Add(TRoleRightList.RightCode, typeof(System.Int32));//权限代码            
            SetPrimaryKey(m_DataTable, TRoleRightList.RID);
        }


        /// <summary>
        /// 创建对象实例
        /// </summary>
        /// <returns>对象实例</returns>
        protected override CRoleRightDefine CreateCtrlItem()
        {
            CRoleRightDefine vObject = new CRoleRightDefine();
            NewItem(vObject);
            vObject.RID = GetNewID(TRoleRightList.RID);
            vObject.SN = GetSn(TRoleRightList.SN);
            AddItem(vObject);
            return vObject;
        }


        /// <summary>
        /// 创建角色权限实例
        /// </summary>
        /// <returns></returns>
        public CRoleRightDefine CreateRoleRight()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 更新与服务器上数据同步的编号
        /// </summary>
        /// <param name="ARow"></param>
        protected override void UpdateID(CRoleRightDefine AObject, DataRow ARow)
        {
            // Only the RID comes from the server reply (m_NewRID); no other server value is
            // copied.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);

            AcceptChanges(AObject);
        }

        public void GetRoleRightList(long ARoleCode, long ARightObjectCode, ref CRoleRightList AList)
        {

            // The caller's list is reused and cleared, or created when null.
            if (AList == null)
            {
                AList = new CRoleRightList();
            }
            else
            {
                AList.Clear();
            }

            // Both codes are numeric and unquoted, e.g. role 3 and item 7 give (RoleCode = 3) and
            // (RightObjectCode = 7), using the column names from TRoleRightList.
            string vFilterString = string.Format("({0} = {1}) and ({2} = {3})", TRoleRightList.RoleCode, ARoleCode, TRoleRightList.RightObjectCode, ARightObjectCode);
            DataRow[] vRows = m_DataTable.Select(vFilterString, "", DataViewRowState.CurrentRows);
            // Only current locally cached rows are searched; unlike the group-user queries there
            // is no server fallback, so if nothing is loaded the list comes back empty.
            if (vRows.Length > 0)
            {
                foreach (DataRow vRow in vRows)
                {
                    AList.Add(GetObject(vRow));
                }
            }
        }
    }





}
