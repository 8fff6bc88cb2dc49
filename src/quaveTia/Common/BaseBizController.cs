/*
 * Business object that wraps one DataRow. The Item and Row properties read and write the same
 * m_RefDataRow field. Delete, SetEditStatus, RowToObject and ObjectToRow all act on that row, so a
 * row must be assigned before any of them runs. RowToObject and ObjectToRow move values between
 * that row and another row, matching columns by name through CopyRowData. Child managers go into a
 * lazily created list owned by this class, separate from the list CBaseManagerEx keeps. Service
 * lookup, login and error handling come from CBaseManagerEx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common.Data;
using quaveTia.Common.Utility;
using quaveTia.Common.Utility.Interface;

namespace quaveTia.Common
{
    /// <summary>
    /// 业务控制器基类，相应的业务控制类均继承该类
    /// </summary>
    [Serializable(),
    System.Runtime.InteropServices.ComDefaultInterface(typeof(IBaseBizController)),
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BaseBizController : CBaseManagerEx, IBaseBizController, IDataRowObject
    {
        #region  数据成员

        /// <summary>
        /// 服务器端信息
        /// </summary>
        [NonSerialized]
        protected CServerInfo m_ServerInfo;

        //编号ID
        private string m_ID = string.Empty;
        //业务对象名称
        private string m_Name = string.Empty;
        //查找条件ID
        [NonSerialized]
        protected string m_FindID = string.Empty;
        /// <summary>
        /// 数据管理器
        /// </summary>
        [NonSerialized]
        protected BaseBizManager m_Owner;
        /// <summary>
        /// 子项集合
        /// </summary>
        [NonSerialized]
        private List<BaseBizManager> m_ChildManagerList;
        /// <summary>
        /// 当前记录
        /// </summary>
        [NonSerialized]
        protected DataRow m_RefDataRow;

        /// <summary>
        /// 当前序号
        /// </summary>
        [NonSerialized]
        protected int m_Index;
        /// <summary>
        /// 记录ID
        /// </summary>
        private long m_RID;
        /// <summary>
        /// 查询时用的关键字值
        /// </summary>
        [NonSerialized]
        protected object[] m_Keys;
        /// <summary>
        /// 上级对象
        /// </summary>
        private BaseBizController m_Parent;
        /// <summary>
        /// 是否已加载
        /// </summary>
        [NonSerialized]
        protected bool m_IsLoaded;
        #endregion

        #region 数据属性

        /// <summary>
        /// 异常管理器
        /// </summary>
        protected ErrorManagerHelper ErrorManager
        {
            get
            {
                // m_ErrorManager is declared in the base chain; this property only exposes it to
                // subclasses under a shorter name.
                return this.m_ErrorManager;

            }
        }
        /// <summary>
        /// 当前数据项
        /// </summary>
        public virtual DataRow Item
        {
            get
            {
                // Item and Row share this one field, so setting either changes what both return.
                return m_RefDataRow;
            }
            set
            {
                m_RefDataRow = value;
            }
        }
        /// <summary>
        /// 当前数据行
        /// </summary>
        public DataRow Row
        {
            get
            {
                return m_RefDataRow;
            }
            set
            {
                m_RefDataRow = value;
            }
        }
        /// <summary>
        /// 该业务对象的名称
        /// </summary>
        public virtual string Name
        {
            // Declared virtual instead of override, so it hides CBaseManagerEx.Name. Code holding
            // this object as a CBaseManagerEx still reaches the base accessors, not this field.
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// 子管理类
        /// </summary>
        protected List<BaseBizManager> ChildManagerList
        {
            get
            {
                // Hides the public CBaseManagerEx.ChildManagerList, which is a different list of a
                // different element type. It stays null until Add or the setter assigns it.
                return m_ChildManagerList;
            }
            set
            {
                m_ChildManagerList = value;
            }
        }
        /// <summary>
        /// 设置下属的数据管理器
        /// </summary>
        public BaseBizManager Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
            }
        }
        /// <summary>
        /// 相应多个主键值
        /// </summary>
        public object[] Keys
        {
            get
            {
                return m_Keys;
            }
            set
            {
                m_Keys = value;
            }
        }
        /// <summary>
        /// 记录ID
        /// </summary>
        public virtual long RID
        {
            get
            {
                return this.m_RID;
            }
            set
            {
                m_RID = value;
            }
        }
        /// <summary>
        /// 记录编号,一般与RID关联存在,倚赖数据源数据均会对应该编号
        /// </summary>
        public virtual string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        /// <summary>
        /// 当前序号
        /// </summary>
        public int Index
        {
            get
            {
                // Computed on each read from the row's position in its table; the m_Index field
                // plays no part. A row made by NewRow but not yet added gives -1, and a null Row
                // throws.
                return this.Row.Table.Rows.IndexOf(this.Row);

            }
        }
        /// <summary>
        /// 上级对象
        /// </summary>
        public BaseBizController Parent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                m_Parent = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseBizController()
        {
            // The parameterless CBaseManagerEx constructor has already run and called
            // CreateSchema, so an override of CreateSchema still sees m_ServerInfo as null.
            m_ServerInfo = new CServerInfo();
            Init();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseBizController(ISysConfigRole ARole, IDataAccess ADataSvc)
        {
            // No base arguments are passed, so the parameterless base constructor runs first.
            // CreateSchema therefore executes before the role and the data service below are
            // stored.
            m_SysConfigRole = ARole;

            m_ServerInfo = new CServerInfo();
            m_DataSvc = ADataSvc;
            Init();

        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化方法
        /// (构造函数中多多少少会有一定的问题，这里写成单独的初始化方法，让其它类型根据实际
        /// 情况继承之后再调用)
        /// </summary>
        protected void Init()
        {

        }
        #endregion

        #region 通用操作方法
        /// <summary>
        /// 默认保存方法
        /// </summary>
        /// <returns></returns>
        public virtual bool Save()
        {
            // Reports that nothing was saved; subclasses that persist data override this.
            return false;
        }
        /// <summary>
        /// 删除当前的节点
        /// </summary>
        /// <returns></returns>
        public virtual bool Delete()
        {
            bool vResult = true;
            // Standard ADO.NET behaviour applies: a row in the Added state is removed from its
            // table at once, while other rows are only marked Deleted until AcceptChanges. The
            // method returns true unless Delete throws.
            Row.Delete();
            return vResult;
        }
        /// <summary>
        /// 将管理类添加到对象有生存周期的集合管理
        /// </summary>
        /// <param name="AManager"></param>
        public void Add(BaseBizManager AManager)
        {
            // Created on first use, so a controller with no child managers carries no list.
            if (m_ChildManagerList == null)
            {
                m_ChildManagerList = new List<BaseBizManager>();
            }

            m_ChildManagerList.Add(AManager);

        }
        #endregion

        #region 数据记录转换相应的方法

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="AEditState"></param>
        protected virtual void SetEditStatus(EditState AEditState)
        {
            // SetModified and SetAdded throw InvalidOperationException unless the row is currently
            // Unchanged. ds_UnModified commits pending changes through AcceptChanges. Any other
            // EditState value leaves the row as it is.
            switch (AEditState)
            {
                case EditState.ds_Delete: this.m_RefDataRow.Delete(); break;
                case EditState.ds_Modified: this.Row.SetModified(); break;
                case EditState.ds_New: this.Row.SetAdded(); break;
                case EditState.ds_UnModified: this.Row.AcceptChanges(); break;
            }
        }

        /// <summary>
        /// 将记录内容转换到对象中
        /// </summary>
        public virtual void RowToObject(DataRow ARow)
        {
            string vSnName = "m_sn";
            // When the table has an m_sn column, it is filled from GetSn before copying. This
            // needs Row.Table to be an ExDataTable, or the cast throws. If ARow also has m_sn, the
            // copy below overwrites the generated value.
            if (Row.Table.Columns.Contains(vSnName))
            {
                Row[vSnName] = ((ExDataTable)Row.Table).GetSn(vSnName);
            }
            CopyRowData(ARow, this.Row);
        }

        /// <summary>
        /// 将相关数据拷贝到指定对象中
        /// </summary>
        /// <param name="ARow"></param>
        public virtual void ObjectToRow(ref DataRow ARow)
        {
            // The ref parameter is never reassigned. Only the fields of the caller's row change,
            // taking their values from this.Row.
            CopyRowData(this.Row, ARow);
        }

        /// <summary>
        /// 拷贝数据,只在两个表中均有的数据才拷贝
        /// </summary>
        /// <param name="ASource"></param>
        /// <param name="ATarget"></param>
        protected virtual void CopyRowData(DataRow ASource, DataRow ATarget)
        {
            // Only columns present in both tables are copied. For example, a source with A, B, C
            // and a target with B, C, D copies B and C and leaves D untouched. Extra source
            // columns are skipped silently.
            foreach (DataColumn vDataColumn in ASource.Table.Columns)
            {
                if (ATarget.Table.Columns.Contains(vDataColumn.ColumnName))
                {
                    ATarget[vDataColumn.ColumnName] = ASource[vDataColumn.ColumnName];
                }
            }
        }
        #endregion
    }
}
