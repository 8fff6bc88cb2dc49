/*
 * Keeps a collection of controller objects backed by one ExDataTable: each row stores its
 * controller in an object column named by m_CtrlItemName, added on demand, and each controller
 * points back at its row and at this manager as Owner. Count, the indexer and enumeration go
 * through the table's DefaultView, filtered to current rows, so rows marked Deleted are hidden
 * while Rows-based members still see them. Row events raise the IsModified flag, and
 * AcceptChanges, CancelEdit and Refresh clear it. Changes leave as nested byte envelopes built by
 * GetChanges for this table and each child manager, and UpdateID reads the reply in the same
 * layout to apply new IDs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using quaveTia.Common.Data;
using System.Runtime.InteropServices;
using quaveTia.Common.Utility.Interface;
namespace quaveTia.Common
{	/// <summary>
	/// 类名：BaseManagerTemplateEx
	/// 部分修改点、属性引用、方法。内部表
	/// 以内部数据表为基础数据控制，实现从数据库模型封装对象模型。
	/// 负责完成对象模型到数据表的映射处理和事件转发。
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public partial class CBaseManagerTemplateEx<TCtrlItem> : CBaseManagerEx, IBaseManagerTemplateEx<TCtrlItem> where TCtrlItem : CBaseControllerEx, new()
    {
        #region 字段

        /// <summary>
        /// The backing table; every other member reads or writes through it, and its events are
        /// wired up in the constructors.
        /// </summary>
        protected ExDataTable m_DataTable = new ExDataTable();
        /// <summary>
        /// Set by the row event handlers and cleared by the reset paths. It can be true while
        /// CheckModifyData is false, since TableNewRow fires on NewRow even when the row is never
        /// added.
        /// </summary>
        private bool m_IsModified;
        protected bool m_IsLoaded = false;
        /// <summary>
        /// 对象管理器拥有者
        /// </summary>
        protected object m_Owner;

        #endregion

        #region 属性

        public virtual bool IsModified
        {
            get { return m_IsModified; }
        }
        /// <summary>
        /// 检查数据状态是否已更改
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckModifyData()
        {
            // GetChanges returns null when no row is Added, Modified or Deleted, so this answer
            // comes from the row states themselves rather than from the flag.
            DataTable dtbModify = m_DataTable.GetChanges();
            return dtbModify != null;
        }
        /// <summary>
        /// 获取集合数
        /// </summary>
        public virtual int Count
        {
            get
            {
                // Counts view rows, not Rows: with five rows of which one is marked Deleted, Count
                // is 4.
                return m_DataTable.DefaultView.Count;
            }
        }
        /// <summary>
        /// 实现类似集合功能的索引器属性
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public TCtrlItem this[int AIndex]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing; with Count 3, index 3
                // gives null. The index is a view position, which differs from a Rows index once
                // any row is marked Deleted.
                if ((0 <= AIndex) && (AIndex < Count))
                {
                    return (TCtrlItem)m_DataTable.DefaultView[AIndex][m_CtrlItemName];
                }
                return default(TCtrlItem);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public override string Name
        {
            // The manager's name is the table name; GetChanges writes it into the parent's
            // envelope, and GetMangerObject matches on it.
            get { return m_DataTable.TableName; }
            set { m_DataTable.TableName = value; }
        }
        /// <summary>
        /// 向量数据，通常实际使用到序列化用
        /// </summary>
        public virtual byte[] Vdata
        {
            get { return m_DataTable.Vdata; }
            set { m_DataTable.Vdata = value; }
        }

        public override byte[] Delta
        {
            // GetChanges places these bytes in the m_1 field of the envelope it builds.
            get { return this.m_DataTable.Delta; }
            set { this.m_DataTable.Delta = value; }
        }

        public object Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        #endregion

        #region 构造函数
        public CBaseManagerTemplateEx()
        {
            // Handlers are attached before any row exists, so every new row, change and deletion
            // marks the manager modified.
            this.m_DataTable.TableNewRow += new DataTableNewRowEventHandler(BaseManagerTemplete_TableNewRow);
            this.m_DataTable.RowChanged += new DataRowChangeEventHandler(BaseManagerTemplete_TableChanged);
            this.m_DataTable.RowDeleted += new DataRowChangeEventHandler(BaseManagerTemplete_RowDeleted);
            // CurrentRows shows Added, Modified and Unchanged rows and hides Deleted ones, which
            // Count, the indexer and the enumerator rely on.
            this.m_DataTable.DefaultView.RowStateFilter = DataViewRowState.CurrentRows;
        }
        public CBaseManagerTemplateEx(string AName, ISysConfigRole ARole)
            : base(ARole)
        {
            // Same wiring as the parameterless constructor, with the table named and the role
            // passed to the base.
            this.m_DataTable.TableName = AName;
            this.m_DataTable.TableNewRow += new DataTableNewRowEventHandler(BaseManagerTemplete_TableNewRow);
            this.m_DataTable.RowChanged += new DataRowChangeEventHandler(BaseManagerTemplete_TableChanged);
            this.m_DataTable.RowDeleted += new DataRowChangeEventHandler(BaseManagerTemplete_RowDeleted);
            this.m_DataTable.DefaultView.RowStateFilter = DataViewRowState.CurrentRows;
        }
        #endregion

        #region  虚函数
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Finalisation is suppressed only on the disposing path, before the base class
                // releases its part.
                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }

        public ExDataTable ToDataTable()
        {
            // Returns a separate ExDataTable filled by CustomCopy and carrying the same name; the
            // result is null only when the backing table is null.
            ExDataTable resultEx = null;
            if (m_DataTable != null)
            {
                resultEx = new ExDataTable();
                resultEx.CustomCopy(this.m_DataTable);
                resultEx.TableName = m_DataTable.TableName;
            }
            return resultEx;
        }

        /// <summary>
        /// 实现撤消功能
        /// </summary>
        public virtual void CancelEdit()
        {
            // Rejecting the table first drops Added rows and restores the others, so the loop
            // below visits only rows still present and lets each controller reject its own row as
            // well.
            m_DataTable.RejectChanges();
            m_IsModified = false;
            foreach (TCtrlItem CtrlItem in this)
            {
                CtrlItem.CancelEdit();
            }
        }

        /// <summary>
        /// 模板方法创建Controller对象
        /// 以便扩展实现存取访问
        /// </summary>
        /// <returns></returns>
        protected virtual TCtrlItem CreateCtrlItem()
        {
            // Needs TCtrlItem's parameterless constructor; Owner is set here, so items built
            // through FillObject already point at this manager.
            TCtrlItem result = new TCtrlItem();
            result.Owner = this;
            return result;
        }

        #endregion

        #region 新增、添加操作

        /// <summary>
        /// 数据表中新增一行，注意通过客户端增加新的对象。
        /// 注意必须通过集合管理器增加行方法。
        /// </summary>
        /// <returns>新增数据行</returns>
        public bool AddRow(TCtrlItem ACtrlItem)
        {
            // The new row stays Detached: it is linked to the item and holds the item, but it
            // appears in Rows, Count or enumeration only after AddItem or AcceptChanges(item)
            // attaches it. NewRow also fires TableNewRow, which marks the manager modified. Errors
            // go to ErrorTransact and yield false.
            bool result = false;
            try
            {
                //新增数据行
                DataRow drCurr = m_DataTable.NewRow();
                //建立数据行与对象关联,建立对象与数据行关联
                ACtrlItem.Owner = this;
                ACtrlItem.Row = drCurr;
                // Ensures the object column exists before the item is stored in it.
                if(!m_DataTable.Columns.Contains(m_CtrlItemName))
                {
                    m_DataTable.Columns.Add(m_CtrlItemName,typeof(object));
                }
                //对象添加到数据行中
                drCurr[m_CtrlItemName] = ACtrlItem;

                result = true;
            }
            catch(Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 新增对象
        /// </summary>
        /// <returns></returns>
        public bool NewItem(TCtrlItem ACtrlItem)
        {
            return AddRow(ACtrlItem);
        }
        /// <summary>
        /// 增加对象
        /// </summary>
        /// <returns></returns>
        public void AddItem(TCtrlItem ACtrlItem)
        {
            // Attaches only a Detached row, which then becomes Added; a row already in a table is
            // left alone. Row must already be set, for example by AddRow.
            if (ACtrlItem.Row.RowState == DataRowState.Detached)
            {
                m_DataTable.Rows.Add(ACtrlItem.Row);
            }
        }
        /// <summary>
        /// 增加对象
        /// </summary>
        /// <param name="AdrCurr">对象数据行</param>
        /// <param name="ACtrlItem">Controller对象</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns></returns>
        public bool AddObject(DataRow AdrCurr, TCtrlItem ACtrlItem,ref IErrorMsg AErrorObj)
        {
            // Links an existing row rather than creating one, and does not add that row to the
            // table; errors are written into AErrorObj.
            bool result = false;
            try
            {
                DataRow drCurr = AdrCurr;
                ACtrlItem.Row = drCurr;
                ACtrlItem.Owner = this;
                //建立数据行与对象关联,建立对象与数据行关联
                if (!m_DataTable.Columns.Contains(m_CtrlItemName))
                {
                    m_DataTable.Columns.Add(m_CtrlItemName, typeof(object));
                }
                //对象添加到数据行中
                drCurr[m_CtrlItemName] = ACtrlItem;
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex, ref AErrorObj);
            }
            return result;
        }

        #endregion

        #region 删除操作

        /// <summary>
        /// 数据行删除时事件响应方法
        /// </summary>
        /// <param name="sender">响应方法发送方对象</param>
        /// <param name="e">参数</param>
        private void BaseManagerTemplete_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Any deletion, including Delete on an Added row that removes the row outright, marks
            // the manager modified.
            m_IsModified = true;
        }

        /// <summary>
        /// 数据行更改时事件响应方法
        /// </summary>
        /// <param name="sender">响应方法发送方对象</param>
        /// <param name="e">参数</param>
        private void BaseManagerTemplete_TableChanged(object sender, DataRowChangeEventArgs e)
        {
            // RowChanged also fires on Add and on AcceptChanges, so committing rows sets the flag
            // again; the reset paths clear it after their commits.
            m_IsModified = true;
        }

        /// <summary>
        /// 对象管理器发生新增行时事件响应方法
        /// </summary>
        /// <param name="sender">响应方法发送方对象</param>
        /// <param name="e">参数</param>
        private void BaseManagerTemplete_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // Adds the object column as rows are created, so later stores into it do not hit a
            // missing column.
            if (!m_DataTable.Columns.Contains(m_CtrlItemName))
            {
                m_DataTable.Columns.Add(m_CtrlItemName, typeof(object));
            }
            m_IsModified = true;
        }

        /// <summary>
        /// 删除全部记录，内存中删除
        /// </summary>
        /// <returns></returns>
        public bool DeleteAll()
        {
            bool result = false;
            try
            {
                // Select() returns a snapshot array of current rows, so deleting inside the loop
                // does not disturb the iteration. Added rows vanish, and the others stay as
                // Deleted until AcceptChanges.
                foreach (DataRow dr in m_DataTable.Select())
                {
                    dr.Delete();
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 删除数据库对象
        /// </summary>
        /// <param name="AObject">Controller对象</param>
        /// <returns></returns>
        public virtual bool Delete(TCtrlItem AObject)
        {
            bool result = false;
            try
            {
                // Marks the row only: it stays in Rows as Deleted, or disappears if it was Added.
                // Any exception, such as one from a null Row, is reported through ErrorTransact
                // and returns false.
                AObject.Row.Delete();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }
        /// <summary>
        /// 删除符合条件的数据行
        /// </summary>
        /// <param name="AConditionExpression">条件表达式</param>
        /// <returns></returns>
        public bool Delete(string AConditionExpression)
        {
            bool result = false;
            try
            {
                // Added rows are removed outright, and the others are marked so the deletion shows
                // up in the changes. No match also returns true, so false means only that Select
                // or a removal threw, for example on a malformed filter.
                DataRow[] dRows = m_DataTable.Select(AConditionExpression);
                if (dRows != null && dRows.Length > 0)
                {
                    foreach (DataRow dr in dRows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            m_DataTable.Rows.Remove(dr);
                        }
                        else
                        {
                            dr.Delete();
                        }
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 内存中删除数据
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public bool Delete(int AIndex)
        {
            bool result = false;
            try
            {
                // The index is into Rows, which includes rows already marked Deleted, so it can
                // differ from the indexer's view position; deleting an already Deleted row throws
                // and returns false.
                DataRow dr = m_DataTable.Rows[AIndex];
                dr.Delete();
                result = true;
            } 
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }
        /// <summary>
        /// 内存中数据移除
        /// </summary>
        /// <returns></returns>
        public bool RemoveAll()
        {
            bool result = false;
            try
            {
                // Clear drops the rows without leaving Deleted markers, so they appear in no later
                // GetChanges of the table; m_IsModified is not touched.
                m_DataTable.Clear();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 内存中数据移除
        /// </summary>
        /// <returns></returns>
        public virtual bool Remove(TCtrlItem AObject)
        {
            bool result = false;
            try
            {
                // The item's own Delete is asked first, and only when it returns true is the row
                // taken out of Rows, leaving no Deleted marker. A null item returns false.
                if (AObject != null)
                {
                    if (AObject.Delete())
                    {
                        m_DataTable.Rows.Remove(AObject.Row);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 内存中数据移除
        /// </summary>
        /// <returns></returns>
        public virtual bool RemoveRange(List<TCtrlItem> AObjectList)
        {
            bool result = false;
            try
            {
                // Stops at the first item whose Delete returns false, and rows removed before it
                // stay removed. An empty list returns false because result starts false.
                foreach (TCtrlItem CtrlItem in AObjectList)
                {
                    if (CtrlItem.Delete())
                    {
                        m_DataTable.Rows.Remove(CtrlItem.Row);
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }
        /// <summary>
        /// 数据行移除
        /// </summary>
        /// <param name="AIndex">索引号</param>
        /// <returns></returns>
        public bool RemoveAt(int AIndex)
        {
            bool result = false;
            try
            {
                // Bounds are checked against Rows.Count, so an index past the end returns false
                // without an error report; the row goes without a Deleted marker.
                if ((0 <= AIndex) && (AIndex < m_DataTable.Rows.Count))
                {
                    m_DataTable.Rows.RemoveAt(AIndex);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex);
            }
            return result;
        }
        /// <summary>
        /// 实现保存功能
        /// </summary>
        public override void AcceptChanges()
        {
            // The table is committed first, then each child manager in list order. The flag is
            // cleared last because committing raises RowChanged, which sets it.
            this.m_DataTable.AcceptChanges();
            foreach (CBaseManagerEx Ctrl in this.ChildManagerList)
            {
                Ctrl.AcceptChanges();
            }
            m_IsModified=false;
        }

        /// <summary>
        /// 实现保存功能
        /// </summary>
        public virtual bool AcceptChanges(TCtrlItem ACtrlItem)
        {
            bool result = false;
            // A Detached row is attached first so it can be committed; a null Row returns false.
            // The flag clears only when no row in the table still has pending changes.
            DataRow drtemp = ACtrlItem.Row;
            if (drtemp != null)
            {
                if (drtemp.RowState == DataRowState.Detached)
                {
                    m_DataTable.Rows.Add(drtemp);
                }
                drtemp.AcceptChanges();
                result = true;
            }
            DataTable dt = m_DataTable.GetChanges();
            if(dt == null)
            {
                m_IsModified = false;
            }
            return result;
        }

        /// <summary>
        /// 实现保存功能
        /// </summary>
        public virtual bool Save(ref CErrorMsg AErrorObj)
        {
            // By default nothing is saved and false is returned; subclasses override this.
            return false;
        }

        #endregion

        #region 合并

        /// <summary>
        /// 内部数据集和外部数据合并
        /// </summary>
        /// <param name="AdtbSource">外部合并的数据集</param>
        public void Merge(DataTable AdtbSource)
        {
            // Both tables get the object column so their schemas line up before merging.
            if(!m_DataTable.Columns.Contains(m_CtrlItemName))
            {
                m_DataTable.Columns.Add(m_CtrlItemName,typeof(Object));
            }
            if(!AdtbSource.Columns.Contains(m_CtrlItemName))
            {
                AdtbSource.Columns.Add(m_CtrlItemName,typeof(Object));
            }
            // With preserveChanges false, incoming values overwrite current ones for rows matched
            // by primary key; rows arriving without a controller get one in the loop below.
            m_DataTable.Merge(AdtbSource,false);
            //判断合和后对象控制对象存在
            TCtrlItem temp = default(TCtrlItem);

            foreach(DataRow drEach in m_DataTable.Rows)
            {
                if (drEach.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Rows from the source carry DBNull in the object column, which is read as having
                // no controller yet.
                temp=(drEach[m_CtrlItemName] is DBNull) ? null : (TCtrlItem)drEach[m_CtrlItemName];
                if (temp==null)
                {
                    // Built with new rather than CreateCtrlItem, so Owner stays unset here. Keys
                    // gets a single slot holding whatever ID returns once Row is assigned.
                    temp = new TCtrlItem();
                    temp.Row = drEach;
                    if (temp.Keys == null)
                    {
                        temp.Keys = new object[1];
                    }
                    temp.Keys[0] = temp.ID;
                    drEach[m_CtrlItemName] = temp;
                    // Storing the controller would leave the row Modified; accepting right
                    // afterwards commits the row, so the merged values also become its original
                    // values.
                    drEach.AcceptChanges();
                }
            }
        }

        #endregion

        #region 状态判断方法

        /// <summary>
        /// 状态更改
        /// </summary>
        protected virtual void ClearModifiedState()
        {
            // Clears only the flag; the row states in the table are left as they are.
            m_IsModified = false;
        }
        #region IEnumerable 成员

        /// <summary>
        /// 提供GetEnumerator实现数据行集合枚举访问方法
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator GetEnumerator()
        {
            // Walks the view, so deleted rows are skipped, and each visible row must hold a
            // controller for the cast. Positions are re-read at each step, so removing rows while
            // iterating shifts what is visited.
            for (int nIndex = 0; nIndex < m_DataTable.DefaultView.Count; nIndex++)
            {
                DataRow drCurr = m_DataTable.DefaultView[nIndex].Row;
                TCtrlItem CtrlItem = (TCtrlItem)drCurr[m_CtrlItemName];
                yield return CtrlItem;
            }
        }

        #endregion
        /// <summary>
        /// 获取行索引
        /// </summary>
        /// <param name="p_Object"></param>
        /// <returns></returns>
        public int IndexOf(TCtrlItem p_Object)
        {
            // Returns the position in Rows, not in the view, and -1 for a null item, a null Row or
            // a row that is not in this table.
            if (p_Object != null)
            {
                DataRow dr = p_Object.Row;
                if (dr != null)
                {
                    return m_DataTable.Rows.IndexOf(dr);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        #endregion

        #region Locate

        /// <summary>
        /// 过滤查找
        /// </summary>
        /// <param name="p_FilterExpression">过滤字符串</param>
        /// <returns></returns>
        public List<TCtrlItem> Find(string p_FilterExpression)
        {
            List<TCtrlItem> resultEx = new List<TCtrlItem>();
            // Select with a filter returns current rows only, so Deleted rows never match; no
            // match gives an empty list, never null.
            DataRow[] aRows = m_DataTable.Select(p_FilterExpression);
            if (aRows != null && aRows.Length > 0)
            {
                TCtrlItem CtrlItem;
                foreach (DataRow dr in aRows)
                {
                    CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                    resultEx.Add(CtrlItem);
                }
            }
            return resultEx;
        }

        public List<TCtrlItem> Find(string p_FilterExpression, string p_Sort)
        {
            List<TCtrlItem> resultEx = new List<TCtrlItem>();
            // Same as the filter-only overload, with p_Sort setting the order of the returned
            // items.
            DataRow[] aRows = m_DataTable.Select(p_FilterExpression, p_Sort);
            if (aRows != null && aRows.Length > 0)
            {
                TCtrlItem CtrlItem;
                foreach (DataRow dr in aRows)
                {
                    CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                    resultEx.Add(CtrlItem);
                }
            }
            return resultEx;
        }

        /// <summary>
        /// 查找键
        /// </summary>
        /// <param name="AKey">查找键</param>
        /// <returns></returns>
        public TCtrlItem Find(Object AKey)
        {
            TCtrlItem result = default(TCtrlItem);
            try
            {
                // Rows.Find looks up the table's primary key; without a key defined it throws,
                // which is reported and yields null. A matching row whose object cell is DBNull
                // also yields null.
                DataRow dr = m_DataTable.Rows.Find(AKey);
                if (dr != null && !(dr[m_CtrlItemName] is DBNull))
                {
                    result = (TCtrlItem)dr[m_CtrlItemName];
                }
            }
            catch (Exception ex)
            {
                result = default(TCtrlItem);
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 查找键
        /// </summary>
        /// <param name="AKeys">查询对象</param>
        /// <returns></returns>
        public TCtrlItem Find(params Object[] AKeys)
        {
            TCtrlItem result = default(TCtrlItem);
            try
            {
                // Values must follow the primary key column order. A matching row whose object
                // cell is DBNull makes the cast throw, which is reported and returns null.
                DataRow dr = m_DataTable.Rows.Find(AKeys);
                if (dr != null)
                {
                    result = (TCtrlItem)dr[m_CtrlItemName];
                }
            }
            catch (Exception ex)
            {
                result = default(TCtrlItem);
                ErrorTransact(ex);
            }
            return result;
        }

        public TCtrlItem FindByID(String AID)
        {
            TCtrlItem result = default(TCtrlItem);
            // Scans every visible item without stopping, so with duplicate IDs the last match is
            // returned; a null AID matches nothing.
            foreach (TCtrlItem CtrlItem in this)
            {
                if (CtrlItem.ID.Equals(AID, StringComparison.OrdinalIgnoreCase))
                {
                    result = CtrlItem;
                }
            }
            return result;
        }

        public TCtrlItem FindByID(String AKeyName, String AID)
        {
            TCtrlItem result = default(TCtrlItem);

            // Single quotes are doubled for the filter literal, so a'b becomes 'a''b'. A null AID
            // gives the filter "name = ''". AKeyName is inserted as written, and only the first
            // matching row is converted.
            string strID = AID == null ? null : AID.Replace("'", "''");
            DataRow[] drs = m_DataTable.Select(string.Format("{0} = '{1}'", AKeyName, strID));
            if (drs.Length > 0)
            {
                result = GetObject(drs[0]);
            }
            return result;
        }

        public TCtrlItem FindByID(String AKeyName, Int64 AID)
        {
            TCtrlItem result = default(TCtrlItem);

            // The number is inserted unquoted, as in "m_rid = 42"; only the first matching row is
            // converted.
            DataRow[] drs = m_DataTable.Select(string.Format("{0} = {1}", AKeyName, AID));
            if (drs.Length > 0)
            {
                result = GetObject(drs[0]);
            }
            return result;
        }

        /// <summary>
        /// 返回数据库行
        /// </summary>
        /// <param name="AKey">查询对象</param>
        /// <returns></returns>
        public DataRow FindDataRow(Object AKey)
        {
            DataRow result = null;
            try
            {
                // Errors, such as a missing primary key, are reported and leave the result null.
                result = m_DataTable.Rows.Find(AKey);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }
            return result;
        }

        /// <summary>
        /// 返回数据库行
        /// </summary>
        /// <param name="AKeys">查询对象</param>
        /// <returns></returns>
        public DataRow FindDataRow(Object[] AKeys)
        {
            DataRow result = null;
            try
            {
                result = m_DataTable.Rows.Find(AKeys);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }
            return result;
        }

        public virtual TCtrlItem GetObject(DataRow AdrCurr)
        {
            TCtrlItem result = default(TCtrlItem);
            // A Deleted row only has an Original version, so its object cell is read from that
            // version; a null row returns null.
            if ((AdrCurr != null) && !(AdrCurr[m_CtrlItemName, AdrCurr.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default] is DBNull))
            {
                // Whenever an Original version exists, that is once the row has been committed,
                // the committed object is returned instead of the current one.
                if (AdrCurr.HasVersion(DataRowVersion.Original))
                {
                    result = (TCtrlItem)AdrCurr[m_CtrlItemName, DataRowVersion.Original];
                }
                else
                {
                    result = (TCtrlItem)AdrCurr[m_CtrlItemName];
                }
            }
            return result;
        }

        public virtual TCtrlItem GetObject(int AIndex)
        {
            // Indexes Rows, so deleted rows are reachable; for those the Original version is read
            // because their current values are gone.
            if (m_DataTable.Rows[AIndex].RowState == DataRowState.Deleted  || m_DataTable.Rows[AIndex].RowState == DataRowState.Detached)
            {
                return ((TCtrlItem)m_DataTable.Rows[AIndex][m_CtrlItemName, DataRowVersion.Original]);
            }
            else
            {
                return ((TCtrlItem)m_DataTable.Rows[AIndex][m_CtrlItemName]);
            }
        }
        #region Find
        /// <summary>
        /// 查询全部返回对象集合
        /// </summary>
        /// <returns>对象集合</returns>
        public List<TCtrlItem> FindAll()
        {
            List<TCtrlItem> result = new List<TCtrlItem>();
            TCtrlItem CtrlItem = default(TCtrlItem);
            if (Count > 0)
            {
                // Collects Added rows, then Modified, then Unchanged, so the result is grouped by
                // state rather than in table order, and Deleted rows are left out.
                DataTable dt = m_DataTable.GetChanges(DataRowState.Added);
                DataTable dtModify = m_DataTable.GetChanges(DataRowState.Modified);
                DataTable dtOld = m_DataTable.GetChanges(DataRowState.Unchanged);
                DataRow dr = null;
                if (dt != null)
                {
                    for (int nIndex = 0; nIndex < dt.Rows.Count; nIndex++)
                    {
                        dr = dt.Rows[nIndex];
                        CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                        result.Add(CtrlItem);
                    }
                }
                if (dtModify != null)
                {
                    for (int nIndex = 0; nIndex < dtModify.Rows.Count; nIndex++)
                    {
                        dr = dtModify.Rows[nIndex];
                        CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                        result.Add(CtrlItem);
                    }
                }
                if (dtOld != null)
                {
                    for (int nIndex = 0; nIndex < dtOld.Rows.Count; nIndex++)
                    {
                        dr = dtOld.Rows[nIndex];
                        CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                        result.Add(CtrlItem);
                    }
                }
            }
            // Runs only when the state passes found nothing; when GetList returns true, the first
            // Count rows of Rows are read.
            if (result.Count == 0)
            {
                if (m_DataTable.GetList())
                {
                    DataRow dr = null;
                    for (int nIndex = 0; nIndex < Count; nIndex++)
                    {
                        dr = m_DataTable.Rows[nIndex];
                        CtrlItem = (TCtrlItem)dr[m_CtrlItemName];
                        result.Add(CtrlItem);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 查询符合指定筛选条件的对象集合
        /// </summary>
        /// <param name="AFilterExp">条件表达式</param>
        /// <returns>对象集合</returns>
        public List<TCtrlItem> FindAll(string AFilterExp)
        {
            List<TCtrlItem> result = new List<TCtrlItem>();
            // With an empty view the filter is not evaluated at all, and an empty list is
            // returned.
            if (Count > 0)
            {
                DataRow[] drs = m_DataTable.Select(AFilterExp);
                if (drs != null)
                {
                    foreach (DataRow dr in drs)
                    {
                        result.Add((TCtrlItem)dr[m_CtrlItemName]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取新增、修改、删除等状态的对象
        /// </summary>
        /// <param name="AEditState">状态值</param>
        /// <returns>对象集合</returns>
        public List<TCtrlItem> GetChangeItems(DataRowState AEditState)
        {
            List<TCtrlItem> result = new List<TCtrlItem>();
            try
            {
                // GetChanges copies the rows in the chosen state, and Deleted copies are read
                // through Original. A failure returns null rather than an empty list.
                DataTable dtChanges = m_DataTable.GetChanges(AEditState);
                if (dtChanges != null)
                {
                    DataRow dr = null;
                    TCtrlItem CtrlItem = default(TCtrlItem);
                    for (int nIndex = 0; nIndex < dtChanges.Rows.Count; nIndex++)
                    {
                        dr = dtChanges.Rows[nIndex];
                        CtrlItem = (TCtrlItem)dr[m_CtrlItemName, dr.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default];
                        result.Add(CtrlItem);
                    }
                }
            }
            catch (Exception ex)
            {
                result = null;
                ErrorTransact(ex);
            }
            return result;
        }

        #endregion
        #endregion

        public override byte[] GetChanges()
        {
            byte[] result = null;
            // Builds a two-level envelope: one row whose m_1 holds this table's Delta and whose
            // m_2 holds a table of child entries, each with the child's Name in m_1 and that
            // child's own GetChanges bytes in m_2, so the nesting repeats for every level of
            // children. UpdateID reads the reply in this same layout.
            ExDataTable dtResultSchema = GetResultTableSchema();
            DataRow drRow = dtResultSchema.NewRow();
            drRow["m_1"] = this.Delta;
            ExDataTable dtChildrenResultSchema = GetChildResultTableSchema();
            foreach (CBaseManagerEx manager in this.ChildManagerList)
            {
                DataRow drTemp = dtChildrenResultSchema.NewRow();
                drTemp["m_1"] = manager.Name;
                drTemp["m_2"] = manager.GetChanges();
                dtChildrenResultSchema.Rows.Add(drTemp);
            }
            dtChildrenResultSchema.AcceptChanges();
            drRow["m_2"] = dtChildrenResultSchema.Vdata;
            dtResultSchema.Rows.Add(drRow);
            dtResultSchema.AcceptChanges();
            result = dtResultSchema.Vdata;
            return result;
        }
     

        #region 克隆操作

        public ExDataTable Clone()
        {
            return m_DataTable.CustomClone();
        }
        protected byte[] GetObjectData(TCtrlItem ACtrlItem)
        {
            byte[] result = null;
            // Packs one item's row for sending: the row is imported into a clone of the table's
            // schema, the primary key is rebuilt from the clone's own columns by name, and the
            // object column is dropped so no controller reference is serialised.
            ExDataTable dt = this.m_DataTable.CustomClone();
            DataRow[] rows = new DataRow[1];
            rows[0] = ACtrlItem.Row;
            dt.CustomImportRow(null, rows);
            //主化主键
            DataColumn[] dcKeys = new DataColumn[m_DataTable.PrimaryKey.Length];
            for (int nIndex = 0; nIndex < m_DataTable.PrimaryKey.Length; nIndex++)
            {
                dcKeys[nIndex] = dt.Columns[m_DataTable.PrimaryKey[nIndex].ColumnName];
            }
            dt.PrimaryKey = dcKeys;
            if (dt.Columns.Contains(m_CtrlItemName))
            {
                dt.Columns.Remove(m_CtrlItemName);
            }
            // The copied row is then given the source row's state: Added and Deleted rows return
            // Delta, Modified also attaches the table's ModifiedFields property when present, and
            // any other state returns the full Vdata.
            if (ACtrlItem.Row.RowState == DataRowState.Added)
            {
                dt.Rows[0].SetAdded();
                result = dt.Delta;
            }
            else if (ACtrlItem.Row.RowState == DataRowState.Modified)
            {
                dt.Rows[0].SetModified();
                //===========================
                //标识数据更新字段
                //===========================
                byte[] payloadData = m_DataTable.GetDataPropertyValue("ModifiedFields");
                if (payloadData != null)
                {
                    dt.AddProperty("ModifiedFields", payloadData);
                }
                result = dt.Delta;
            }
            else if (ACtrlItem.Row.RowState == DataRowState.Deleted)
            {
                dt.Rows[0].Delete();
                result = dt.Delta;
            }
            else
            {
                result = dt.Vdata;
            }
            return result;
        }
        #endregion

        #region 获取序号
        /// <summary>
        /// 获取序号结构
        /// </summary>
        /// <param name="ATableName"></param>
        /// <returns></returns>
        protected ExDataTable GetNewIDSchema(string ATableName)
        {
            return m_CommonOp.GetNewIDSchema(ATableName);
        }
        /// <summary>
        /// 获取新序列号
        /// </summary>
        /// <param name="AIDName"></param>
        /// <returns></returns>
        public Int64 GetNewID(string AIDName)
        {
            // Both overloads leave ID generation to the ExDataTable; the second narrows it with
            // AConditionExp.
            return m_DataTable.GetNewID(AIDName);
        }

        public Int64 GetNewID(string AIDName, string AConditionExp)
        {
            return m_DataTable.GetNewID(AIDName, AConditionExp);
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="AIDFieldName">字段名</param>
        /// <returns>序列号</returns>
        public Int64 GetSn(string AIDFieldName)
        {
            return m_DataTable.GetSn(AIDFieldName);
        }
        #endregion
        #region 更新ID

        private CBaseManagerEx GetMangerObject(string AName)
        {
            // Returns the first child whose Name matches by StringEquals, or null, so with
            // duplicate names only the first child ever receives IDs.
            CBaseManagerEx result = null;
            foreach (CBaseManagerEx manager in this.ChildManagerList)
            {
                if (CCommonOperation.StringEquals(manager.Name, AName))
                {
                    result = manager;
                    break;
                }
            }
            return result;
        }
        public override void UpdateID(byte[] AData)
        {
                // Reads the reply in the layout GetChanges writes. In row 0, field m_1 holds rows
                // that carry m_OldRID; each is looked up by primary key and passed to the UpdateID
                // hook, and field m_2 holds child entries routed by name. The manager's own rows
                // are handled, and the whole manager with its children accepted, before the child
                // managers receive their bytes. Input with no rows does nothing.
                ExDataTable Resulttemp = new ExDataTable();
                Resulttemp.Vdata = AData;
                if (Resulttemp != null && Resulttemp.Rows.Count > 0)
                {
                    ExDataTable resultTemp = new ExDataTable();
                    resultTemp.Vdata = ExConvert.ToBytes(Resulttemp.Rows[0]["m_1"]);
                    if (resultTemp != null && resultTemp.Rows.Count > 0)
                    {
                        foreach (DataRow dr in resultTemp.Rows)
                        {
                            Int64 aRID = ExConvert.ToInt64(dr["m_OldRID"]);
                            // The cast selects the single-key Find overload; the old RID must be
                            // the primary key value of the row.
                            TCtrlItem aObject = this.Find((object)aRID);
                            if (aObject != null)
                            {
                                UpdateID(aObject, dr);
                            }
                        }
                        this.AcceptChanges();
                    }
                    resultTemp.Vdata = ExConvert.ToBytes(Resulttemp.Rows[0]["m_2"]);
                    if (resultTemp != null && resultTemp.Rows.Count > 0)
                    {
                        foreach (DataRow dr in resultTemp.Rows)
                        {
                            string manageName = dr["m_1"].ToString();
                            CBaseManagerEx manager = this.GetMangerObject(manageName);
                            if (manager != null)
                            {
                                manager.UpdateID(ExConvert.ToBytes(dr["m_2"]));
                            }
                        }
                    }
                }
            
        }

        /// <summary>
        /// Empty by default; subclasses copy the new IDs from ARow into the item or its row before
        /// AcceptChanges commits them.
        /// </summary>
        protected virtual void UpdateID(TCtrlItem AObject,DataRow ARow)
        {
        }
        #endregion

        #region 刷新

        public override void Refresh()
        {
            //清空数据
            m_IsLoaded = false;
            // Clears the rows and both flags, then asks each child manager to refresh in turn.
            m_DataTable.Clear();
            m_IsModified = false;
            foreach (TCtrlItem CtrlItem in this)
            {
                CtrlItem.Refresh();
            }
            foreach (CBaseManagerEx Manager in this.ChildManagerList)
            {
                Manager.Refresh();
            }
        }
        #endregion

        #region Load

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            // Drops all rows without touching m_IsModified or m_IsLoaded.
            m_DataTable.Clear();
        }
        /// <summary>
        /// 根据数据集封装
        /// </summary>
        /// <param name="ATable">数据集</param>
        /// <param name="AList">Controller对象InterfaceArrayList类型集合</param>
        public void FillData(DataTable ATable, IList AList)
        {
            TCtrlItem CtrlItem;
            // Rows of ATable go through FillObject one at a time; AList, when given, receives the
            // resulting items in row order, including items that were already in the table.
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                CtrlItem = default(TCtrlItem);
                foreach (DataRow drEach in ATable.Rows)
                {
                    CtrlItem = FillObject(drEach);
                    if (AList != null)
                    {
                        AList.Add(CtrlItem);
                    }
                }
            }
        }
        /// <summary>
        /// 根据数据行封装对象
        /// </summary>
        /// <param name="ARow">数据行</param>
        /// <returns>Controller对象</returns>
        protected virtual TCtrlItem FillObject(DataRow ARow)
        {
            TCtrlItem CtrlObject = default(TCtrlItem);
            // The incoming row's m_rid is the lookup key, so the table's primary key must hold the
            // same values; an item already present is returned as it is, without the new data
            // being copied in.
            Int64 m_RID = ExConvert.ToInt64(ARow["m_rid"]);
            //RID
            CtrlObject = Find((object)m_RID);
            if (CtrlObject == null)
            {
                // A new item is filled by RowToObject, which writes into the item's own Row, and
                // AcceptChanges(item) then attaches that row and commits it as Unchanged, so
                // loaded data does not count as a change in GetChanges.
                CtrlObject = this.CreateCtrlItem();
                CtrlObject.RowToObject(ARow);
                this.AcceptChanges(CtrlObject);
            }
            return CtrlObject;
        }

        #endregion
    }
}
