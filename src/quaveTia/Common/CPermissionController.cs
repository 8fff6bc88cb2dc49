/*
 * Answers permission questions from a data set holding a right-object table and a rights table,
 * linked by the m_rightobj_code column. SetRightObject or SetData loads the set, and
 * CreateRightRelation picks out both tables by name and keys the object table for Rows.Find; one
 * of those calls must come first, or CheckPermission and GetPermission find nothing.
 * CheckPermission decides first by the local user taken from the app role, treating login name
 * admin specially, and otherwise looks for a rights row matching the object's code and the
 * requested right key. GetPermissionData serializes either the whole set or a two-table subset for
 * one object key.
 */
using System;
using System.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 用户权限信息管理器
    /// 根据ARightObject及用户代码检查权限；
    /// </summary>
    public class CPermissionController : CBaseManagerEx, IPermissionController
    {
        /// <summary>
        /// Relation name passed to GetChildRows in MakePermission.
        /// </summary>
        private const string m_RelationName = "RightRelation";
        private DataTable m_RightObjectTable;
        private DataTable m_RightTable;
        private Data.ExDataSet m_RightSet;
        /// <summary>
        /// Source of the local user that CheckPermission judges.
        /// </summary>
        private IAppRole m_AppRole;

        /*构造函数与析构函数*/
        public CPermissionController(IAppRole AppRole)
        {
            this.m_AppRole = AppRole;
        }

        #region    SetRightObject - 设置权限对象集
        // 设置权限对象集
        public void SetRightObject(Data.ExDataSet ARightDataSet)
        {
            this.m_RightSet = ARightDataSet;
            this.CreateRightRelation(this.m_RightSet);
        }
        #endregion 


        #region    SetData - 设置权限对象集
        // 设置权限对象集
        public void SetData(byte[] AData)
        {
            // Rebuilds the set from serialized bytes, then picks the tables the same way
            // SetRightObject does.
            this.m_RightSet = Data.ExDataSet.SetData(AData);
            this.CreateRightRelation(this.m_RightSet);
        }
        #endregion 


        #region    GetPermissionData - 获取权限对象集
        // 获取权限对象集
        public byte[] GetPermissionData()
        {
            byte[] _Data = null;
            if (this.m_RightSet != null)
            {
                // Stays null when no set has been loaded.
                _Data = this.m_RightSet.Vdata;
            }
            return _Data;
        }

        /// <summary>
        /// Returns null when either table is missing, no object row has the key, or the object has
        /// no rights rows; otherwise both matching row sets are copied into a new two-table set and
        /// serialized.
        /// </summary>
        public byte[] GetPermissionData(string ARightObjectKey)
        {
            byte[] _Data = null;
            String _Filer;
            DataRow[] _Rows;
            Data.ExDataTable _RightObjectTable;
            //检查该对象的参数

            if (base.CheckMethodParameters(new object[] { this.m_RightObjectTable, this.m_RightTable}))
            {
                _Filer = String.Format("({0} = '{1}')", TRightObjectTableV1.Key, ARightObjectKey);
                _Rows = this.m_RightObjectTable.Select(_Filer);
                if (_Rows.Length > 0)
                {
                    _RightObjectTable = new Data.ExDataTable();
                    _RightObjectTable.TableName = TRightObjectTableV1.TableName;
                    _RightObjectTable.CustomImportRow(this.m_RightObjectTable.Columns, _Rows);

                    // Rights rows are linked by the object's code, not its key, so the code is
                    // read from the first matching object row.
                    string _ObjectCode = _Rows[0]["m_rightobj_code"].ToString();
                    _Filer = String.Format("({0} = '{1}')", "m_rightobj_code", _ObjectCode);
                    _Rows = this.m_RightTable.Select(_Filer);
                    if (_Rows.Length > 0)
                    {
                        //数据表＋模式
                        Data.ExDataTable _RightTable = new Data.ExDataTable();
                        _RightTable.TableName = TRightListTableV1.TableName;
                        _RightTable.CustomImportRow(this.m_RightTable.Columns, _Rows);

                        //数据集结构
                        Data.ExDataSet _DataSet = new Data.ExDataSet();
                        _DataSet.Tables.Add(_RightObjectTable);
                        _DataSet.Tables.Add(_RightTable);
                        _Data = _DataSet.Vdata;

                    }
                }
            }
            return _Data;
        }

        #endregion 


        #region    CreateRightRelation - 创建权限树关系
        private void CreateRightRelation(Data.ExDataSet ARightDataSet)
        {
            // A null or table-less set leaves the previously picked tables in place.
            if (ARightDataSet != null)
            {
                if (ARightDataSet.Tables.Count > 0)
                {
                    this.m_RightObjectTable = ARightDataSet.Tables[TRightObjectTableV1.TableName];
                    // This primary key is what lets CheckPermission and GetPermission look rows up
                    // with Rows.Find.
                    this.SetPrimaryKey(this.m_RightObjectTable, new String[] { TRightObjectTableV1.Key });
                    this.m_RightTable = ARightDataSet.Tables[TRightListTableV1.TableName];
                }
            }
        }
        #endregion 


        #region    CheckPermission - 检查对象权限
        /// <summary>
        /// Gives false unless one branch grants access: a default-kind admin gets everything except
        /// two restricted objects, other default-kind users get nothing, a non-default admin gets
        /// everything, and any other user needs an existing object row, a non-empty right key and a
        /// matching rights row. No role, no local user or no loaded object table also gives false.
        /// </summary>
        public bool CheckPermission(string ARightObjectKey, string ARightKey)
        {
            bool _Result = false;

            //取缺省的用户信息，检查其是否可以读写指定对象
            if (this.m_AppRole != null)
            {
                IUserInfo _UserInfo = this.m_AppRole.FindLocalUser();
                if (_UserInfo != null)
                {
                    if (_UserInfo.LocalUserKind == ELocalUserKind.Default)
                    {
                        if (CCommonOperation.SameText(_UserInfo.LoginName, "admin"))
                        {
                            //缺省账户admin不能访问指定的受限资源
                            _Result = this._CheckSpecifityPermission(ARightObjectKey);
                        }
                        else
                        {
                            _Result = false;
                        }
                    }
                    else if (CCommonOperation.SameText(_UserInfo.LoginName, "admin"))
                    {
                        //平台之外的账户admin账户拥有最高权限
                        _Result = true;
                    }
                    else if (this.m_RightObjectTable != null)
                    {
                        DataRow _Row = this.m_RightObjectTable.Rows.Find(ARightObjectKey);
                        if (_Row != null)
                        {
                            if (String.IsNullOrEmpty(ARightKey))
                            {
                                _Result = false;
                            }
                            else
                            {
                                _Result = this._CheckUserPermission(_Row, ARightObjectKey, ARightKey);
                            }
                        }
                    }
                }
            }
            return _Result;
        }

        //检查指定的用户的权限
        private bool _CheckUserPermission(DataRow AParentRow, string ARightObjectKey, string ARightKey)
        {
            bool _Result = false;
            // Example: object code X1 and right key read give the filter (m_rightobj_code = 'X1')
            // and (rights key column = 'read'); a single matching row grants the right.
            string _RootCode = AParentRow["m_rightobj_code"].ToString();
            string _Filer = "({0} = '{1}') and ({2} = '{3}')";
            String _Expression;
            DataRow[] _Rows;
            //精确搜索
            _Expression = String.Format(_Filer, "m_rightobj_code", _RootCode.Replace("'", "''"), TRightListTableV1.Key, ARightKey.Replace("'", "''"));
            if (this.m_RightTable != null)
            {
                _Rows = this.m_RightTable.Select(_Expression);
                _Result = _Rows.Length > 0;
            }
            return _Result;
        }

        /// <summary>
        /// False only for r_order and r_organ_manager, matched through SameText; every other key is
        /// allowed.
        /// </summary>
        private bool _CheckSpecifityPermission(string ARightObjectKey)
        {
            bool _Result = false;
            if (!(CCommonOperation.SameText(ARightObjectKey, "r_order")
                || CCommonOperation.SameText(ARightObjectKey, "r_organ_manager")))
            {
                _Result = true;
            }
            return _Result;
        }
        #endregion 


        #region    GetPermission - 获取指定用户的权限对象
        public IPermissionInfo GetPermission(IUserInfo AUserInfo, string APermissionKey)
        {
            IPermissionInfo _PermissionInfo = null;
            // Found through the primary key set in CreateRightRelation; with no matching row the
            // result stays null.
            DataRow _Row = this.m_RightObjectTable.Rows.Find(APermissionKey);
            if (_Row != null)
            {
                this.MakePermission(_Row, out _PermissionInfo);
            }
            return _PermissionInfo;
        }

        private void MakePermission(DataRow AParentRow, out IPermissionInfo APermissionInfo)
        {
            APermissionInfo = null;
            if (CCommonOperation.CheckMethodParameters(new object[] { AParentRow, this.m_RightTable }))
            {
                DataRow[] _ChildRows;
                // Child rows are read through the relation named by m_RelationName.
                _ChildRows = AParentRow.GetChildRows(CPermissionController.m_RelationName);
            }
        }
        #endregion 
    }
}
