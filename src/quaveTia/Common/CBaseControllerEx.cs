/*
 * Maps one business object onto a single DataRow: the object holds the row, copies column values
 * in and out of it, serialises that row alone, and moves it through the DataRow edit states. Load
 * code calls RowToObject to fill the held row from a source row, and a manager stores the object
 * in its own table and sets Owner. Subclasses hook Init, Save and Delete; Delete returning true is
 * what lets a manager's Remove drop the row. Row must be assigned before any member that touches
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common.Data;
using System.Runtime.InteropServices;
using quaveTia.Common.Utility.Interface;
namespace quaveTia.Common
{
	/// <summary>
	/// 类名：BaseControllerEx
	/// 修改点：属性、方法
	/// 功能描述：实现信息持久影射基类
	/// 该类实现对象序列化，封装信息持久、删除、保存等方法。
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    [ComDefaultInterface(typeof(IBaseControllerEx))]
    public class  CBaseControllerEx :CBaseManagerEx,IBaseControllerEx,IDataRowObject
    {
        #region 字段
        /// <summary>
        /// Fields marked NonSerialized are skipped when the object is serialised, so Owner, the
        /// child managers, the row and the keys must be linked again afterwards; of the fields
        /// declared here only m_ID and m_Parent travel with the object.
        /// </summary>
        [NonSerialized]
        protected CBaseManagerEx m_Owner;
        [NonSerialized]
        private List<CBaseManagerEx> m_ChildManagerList;
        [NonSerialized]
        protected string m_FindID = string.Empty;
        private string m_ID = string.Empty;

        /// <summary>
        /// 数据行
        /// </summary>
        [NonSerialized]
        protected DataRow m_RefDataRow;
        /// <summary>
        /// 当前数据行索引
        /// </summary>
        [NonSerialized]
        protected int m_Index;
        /// <summary>
        /// 关键字
        /// </summary>
        [NonSerialized]
        protected Object[] m_Keys = null;
        private CBaseControllerEx m_Parent;
        #endregion
        public DataRow Row { get { return m_RefDataRow; } set { m_RefDataRow = value; } }
        protected List<CBaseManagerEx> ChildManagerList { get { return m_ChildManagerList; } set { m_ChildManagerList = value; } }
        public CBaseManagerEx Owner { get { return m_Owner; } set { m_Owner = value; } }
        public Object[] Keys { get { return m_Keys; } set { m_Keys = value;} }

        public virtual String ID { get { return m_ID; } set { m_ID = value; } }

        /// <summary>
        /// 索引号
        /// </summary>
        public int Index { get {return Row.Table.Rows.IndexOf(Row);}}

        public CBaseControllerEx Parent { get {return m_Parent;} set {m_Parent=value;}}
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBaseControllerEx()
        {
            // Init is virtual, so a subclass override runs here, before the subclass constructor
            // body has run.
            this.Init();
        }
        public CBaseControllerEx(ISysConfigRole ARole)
        {
            // The role is stored before Init is called so an override of Init can already read it.
            m_SysConfigRole = ARole;
            Init();
        }
        #endregion

        #region 虚拟方法

        /// <summary>
        /// 构造对象
        /// </summary>
        protected virtual void Init()
        {
        }
        /// <summary>
        /// 保存当前对象
        /// </summary>
        /// <returns></returns>
        public virtual bool Save() 
        {
            // By default nothing is persisted and false is reported; subclasses override this to
            // save.
            bool result=false;
            return result;
        }
        /// <summary>
        /// 删除当前对象
        /// </summary>
        /// <returns></returns>
        public virtual bool Delete() 
        {
            // The default true is the value the manager's Remove and RemoveRange need before they
            // drop this object's row from the table.
            bool result=true;
            return result;
        }

        #endregion

        #region 增加子对象集合方法

        /// <summary>
        /// 加对象级集合管理器，以增加全局性的关联对象关系处理。
        /// </summary>
        /// <returns></returns>
        public void Add(CBaseManagerEx AManager)
        {
            // Created lazily, so the list stays null until the first child manager is added.
            if (m_ChildManagerList == null)
            {
                m_ChildManagerList = new List<CBaseManagerEx>();
            }
            m_ChildManagerList.Add(AManager);
        }

        #endregion

        #region 数据更新属性
        /// <summary>
        /// 设置数据状态
        /// </summary>
        /// <param name="AEditState">数据状态</param>
        protected virtual void SetEditStatus(EditState AEditState)
        {
            // Maps the edit state onto the row's own state calls; any other EditState value leaves
            // the row as it is. DataRow.SetModified and SetAdded accept only an Unchanged row, and
            // Delete on an Added row removes it from its table instead of marking it.
            switch (AEditState)
            {
                case EditState.ds_Delete:
                    {
                        m_RefDataRow.Delete();
                        break;
                    }
                case EditState.ds_Modified:
                    {
                        Row.SetModified();
                        break;
                    }
                case EditState.ds_New:
                    {
                        Row.SetAdded();
                        break;
                    }
                case EditState.ds_UnModified:
                    {
                        Row.AcceptChanges();
                        break;
                    }
            }
        }

        #endregion

        #region 数据赋值方法

        /// <summary>
        /// 数据库行数据赋与对象
        /// </summary>
        /// <param name="ARow">数据行</param>
        public virtual void RowToObject(DataRow ARow)
        {
            // Before copying, a fresh number from the table's GetSn is placed in m_sn when the
            // held row's table has that column, which needs Row set and its table to be an
            // ExDataTable. Because CopyRowData runs afterwards, an m_sn column in ARow overwrites
            // that number.
            string strSnFieldName = "m_sn";
            if (Row.Table.Columns.Contains(strSnFieldName))
            {
                Row[strSnFieldName] = ((ExDataTable)Row.Table).GetSn(strSnFieldName);
            }
            //复制数据
            CopyRowData(ARow, Row);
        }

        /// <summary>
        /// 对象数据赋与数据库行
        /// </summary>
        /// <param name="ARow">数据行</param>
        public virtual void ObjectToRow(ref DataRow ARow)
        {
            // Copies the held row into ARow; only the contents of ARow are written, not the
            // variable itself.
            CopyRowData(this.Row, ARow);
        }

        protected virtual void CopyRowData(DataRow ASource, DataRow ATarget)
        {
            // Only columns whose names exist in both tables are copied: with source {m_rid, name}
            // and target {m_rid, code}, just m_rid is copied and code keeps its value.
            foreach (DataColumn Col in ASource.Table.Columns)
            {
                if (ATarget.Table.Columns.Contains(Col.ColumnName))
                {
                    ATarget[Col.ColumnName] = ASource[Col.ColumnName];
                }
            }
        }

        #endregion

        public bool IdEquals(string AID)
        {
            // AID is normalised by CheckString first, then compared ordinally while ignoring case,
            // so "ab1" matches an ID of "AB1".
            AID=CCommonOperation.CheckString(AID);
            return ID.Equals(AID, StringComparison.OrdinalIgnoreCase);
        }


        public override void AcceptChanges()
        {
            // A row made by NewRow but never added is Detached; adding it first makes it part of
            // its table, so accepting leaves it there as Unchanged.
            if (Row.RowState == DataRowState.Detached)
            {
                Row.Table.Rows.Add(Row);
            }
            Row.AcceptChanges();
        }


        public virtual byte[] ToBytes()
        {
            // Serialises just this row: a one-row ExDataTable is built from the row's own columns
            // and its Vdata bytes are returned.
            ExDataTable dtResult = new ExDataTable();
            DataRow[] rows = new DataRow[1];
            rows[0] = this.Row;
            dtResult.CustomImportRow(this.Row.Table.Columns, rows);
            return dtResult.Vdata;
        }

        #region IDataRowObject 成员


        public virtual void CancelEdit()
        {
            // Restores the row's original values; an Added row is removed from its table.
            Row.RejectChanges();
        }

        #endregion
    }
}
