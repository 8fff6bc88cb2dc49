/*
 * Turns the business-manager data table into a typed collection of TCtrlItem controllers, one per
 * row, kept in an extra object column named by m_CtrlItemName. Each controller gets a reference
 * back to its row, and AddRow and AddObject also set it to this manager. AddRow, AddObject, Merge
 * and the TableNewRow handler create the extra column when it is missing, and Delta and
 * GetObjectData drop it from a copy before exporting. Lookups use DataTable selection or
 * primary-key search to find rows and then read the controller from that column. Delete marks rows
 * for change tracking, while Remove, RemoveAt and RemoveAll take rows out of the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 业务资源管理类
    /// </summary>
    /// <typeparam name="TCtrlItem"></typeparam>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(quaveTia.Common.Utility.Interface.IBaseBizManager))]
    public class BaseBizManagerTemplete<TCtrlItem> : BaseBizManager, quaveTia.Common.Utility.Interface.IBaseBizManager
        where TCtrlItem : BaseBizController, new()
    {
        #region 构造函数

        /// <summary>
        /// Holds whatever owning object a caller assigns; within this class only the Owner property
        /// reads or writes it.
        /// </summary>
        protected object m_Owner = null;

        /// <summary>     
        /// 返回用因传递的DataTable       
        /// </summary>  
        public override byte[] Delta
        {
            get
            {
                // The export is built from a copy, so the controller column can be dropped from
                // the outgoing data while the live rows keep their controllers.
                ExDataTable vDataTable = new ExDataTable(this.TableName);
                vDataTable.CustomCopy(this);
                if (vDataTable.Columns.Contains(m_CtrlItemName))
                {
                    vDataTable.Columns.Remove(m_CtrlItemName);
                }
                return vDataTable.Delta;
            }
            set
            {
                // Assigned straight to the base; nothing here attaches controllers to the rows
                // this produces.
                base.Delta = value;
            }
        }

        public object Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseBizManagerTemplete()
        {
            // Each constructor subscribes the handler, so any row obtained from NewRow finds the
            // controller column already present.
            this.TableNewRow += new DataTableNewRowEventHandler(BaseManagerTemplete_TableNewRow);
        }

        public BaseBizManagerTemplete(ISysConfigRole ARole, IDataAccess ADataSvc)
            : base(ARole, ADataSvc)
        {
            this.TableNewRow += new DataTableNewRowEventHandler(BaseManagerTemplete_TableNewRow);
        }

        public BaseBizManagerTemplete(string ATableName, ISysConfigRole ARole, IDataAccess ADataSvc)
            : base(ATableName, ARole, ADataSvc)
        {
            this.TableNewRow += new DataTableNewRowEventHandler(BaseManagerTemplete_TableNewRow);
        }

        #endregion

        #region 资源释放

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// 获取一个新的TCtrlItem
        /// </summary>
        /// <returns></returns>
        protected virtual TCtrlItem CreateCtrlItem()
        {
            // Virtual so a subclass can return a preconfigured controller instead of a bare new
            // TCtrlItem.
            return new TCtrlItem();
        }

        /// <summary>     
        /// 添加一行        
        /// </summary>  
        /// <param name="ACtrlItem">需要添加的对象</param>  
        public bool AddRow(TCtrlItem ACtrlItem)
        {
            bool vResult = false;
            try
            {
                // The row is fully prepared before Rows.Add, so the controller, its
                // back-references and the generated key are in place when the row joins the table.
                DataRow vDataRow = this.NewRow();
                ACtrlItem.Owner = this;
                ACtrlItem.Row = vDataRow;
                // Keys gets a one-slot array if it is missing, but unlike AddObject this method
                // writes no ID into it.
                if (ACtrlItem.Keys == null)
                {
                    ACtrlItem.Keys = new object[1];
                }
                if (!this.Columns.Contains(m_CtrlItemName))
                {
                    this.Columns.Add(m_CtrlItemName, typeof(object));
                }
                vDataRow[m_CtrlItemName] = ACtrlItem;
                // Only the first primary-key column receives a generated value. GetNewID is asked
                // for a number under that column's name, and a string key column stores its
                // decimal text, so 42 becomes "42".
                if (this.PrimaryKey.Length > 0)
                {
                    long vNewID = GetNewID(PrimaryKey[0].ColumnName);
                    if (PrimaryKey[0].DataType == typeof(String))
                    {
                        vDataRow[PrimaryKey[0].ColumnName] = vNewID.ToString();
                    }
                    else
                    {
                        vDataRow[PrimaryKey[0].ColumnName] = vNewID;
                    }

                }
                // A constraint failure such as a duplicate key lands in the catch, which passes
                // only the message to RaiseException.
                this.Rows.Add(vDataRow);
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }

            return vResult;
        }

        /// <summary>     
        /// 添加一行         
        /// </summary>  
        /// <param name="ACtrlItem">需要添加的对象</param>  
        public bool AddObject(DataRow AdrCurr, TCtrlItem ACtrlItem, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            try
            {
                DataRow vDataRow = AdrCurr;
                // Row is assigned before ID is read, and Keys[0] then takes that ID.
                ACtrlItem.Row = vDataRow;
                ACtrlItem.Owner = this;
                if (ACtrlItem.Keys == null)
                {
                    ACtrlItem.Keys = new object[1];
                }
                ACtrlItem.Keys[0] = ACtrlItem.ID;

                if (!this.Columns.Contains(m_CtrlItemName))
                {
                    this.Columns.Add(m_CtrlItemName, typeof(object));
                }
                // Writing the controller into an Unchanged row marks it Modified, whereas Merge
                // calls AcceptChanges after the same write. Failures are recorded in AErrorObj
                // under Error_SysException instead of being raised.
                vDataRow[m_CtrlItemName] = ACtrlItem;
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                       ex.Message, ex, ref AErrorObj);
            }

            return vResult;
        }



        /// <summary>
        /// 建立DataRow时同时创建m_Object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BaseManagerTemplete_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // The column is created lazily on the first new row, so a table whose schema lacks it
            // can still hold controllers.
            if (!this.Columns.Contains(m_CtrlItemName))
            {
                this.Columns.Add(m_CtrlItemName, typeof(object));
            }
        }

        /// <summary>    
        /// 删除所有数据   
        /// </summary>  
        public bool DeleteAll()
        {
            bool vResult = false;
            try
            {
                // The loop runs backwards because Delete removes rows in the Added state from the
                // collection at once, which would shift later indexes in a forward loop; other
                // rows stay marked Deleted until changes are accepted.
                for (int i = Rows.Count - 1; i >= 0; i--)
                {
                    Rows[i].Delete();
                }
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 删除指定的对象
        /// </summary>
        /// <param name="AObject">成员CtrlItem对象</param>
        /// <returns>删除是否成功True/False</returns>
        public virtual bool Delete(TCtrlItem AObject)
        {
            bool vResult = false;
            try
            {
                // Only marks the row Deleted; a null AObject or a controller without a row throws
                // inside the try and reaches RaiseException.
                AObject.Row.Delete();
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 删除指定的对象
        /// </summary>
        /// <param name="AConditionExpression">删除的表达式,例如：Name = 'A'</param>
        /// <returns>删除是否成功True/False</returns>
        public bool Delete(string AConditionExpression)
        {
            bool vResult = false;
            try
            {
                DataRow[] vDataRows = this.Select(AConditionExpression);
                if (vDataRows != null && vDataRows.Length > 0)
                {
                    foreach (DataRow vDataRow in vDataRows)
                    {
                        // Added rows have no stored version, so they are removed outright; other
                        // rows are marked Deleted. An expression matching nothing still returns
                        // true, and any failure, including a malformed expression, returns false
                        // without raising.
                        if (vDataRow.RowState == DataRowState.Added)
                        {
                            this.Rows.Remove(vDataRow);
                        }
                        else
                        {
                            vDataRow.Delete();
                        }
                        vResult = true;
                    }
                }
                else
                {
                    vResult = true;
                }
            }
            catch
            {
                vResult = false;
            }

            return vResult;
        }

        /// <summary>
        /// 删除指定的对象
        /// </summary>
        /// <param name="AIndex">需要删除的顺序号</param>
        /// <returns>删除是否成功True/False</returns>
        public bool Delete(int AIndex)
        {
            bool vResult = false;
            try
            {
                // An out-of-range index throws inside the try and is passed to RaiseException,
                // whereas RemoveAt returns false for it.
                DataRow vDataRow = Rows[AIndex];
                vDataRow.Delete();
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>    
        /// 删除所有数据        
        /// </summary> 
        public bool RemoveAll()
        {
            bool vResult = false;
            try
            {
                // Clear drops every row without leaving Deleted states, so GetChanges has nothing
                // left to report; DeleteAll is the change-tracked counterpart.
                this.Clear();
                vResult = true;
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 物理删除指定的对象
        /// </summary>     
        /// <param name="AObject">成员CtrlItem对象</param>     
        /// <returns>删除是否成功True/False</returns>   
        public virtual bool Remove(TCtrlItem AObject)
        {
            bool vResult = false;

            try
            {
                if (AObject != null)
                {
                    // The controller's own Delete must succeed before its row is taken out of
                    // Rows; a null AObject returns false without raising.
                    if (AObject.Delete())
                    {
                        this.Rows.Remove(AObject.Row);
                        vResult = true;
                    }
                    else
                    {
                        vResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 删除指定范围的对象
        /// </summary>
        /// <param name="AObjectList">删除对象集合</param>
        /// <returns>删除是否成功True/False</returns>        
        public virtual bool RemoveRange(List<TCtrlItem> AObjectList)
        {
            bool vResult = false;

            try
            {
                foreach (TCtrlItem v_Obj in AObjectList)
                {
                    // Processing stops at the first controller whose Delete fails, so controllers
                    // earlier in the list stay deleted. Rows are not removed from Rows here,
                    // unlike in Remove.
                    if (v_Obj.Delete())
                    {
                        vResult = true;
                    }
                    else
                    {
                        vResult = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 删除指定的对象
        /// </summary>
        /// <param name="AIndex">需要删除的顺序号</param>
        /// <returns>删除是否成功True/False</returns> 
        public bool RemoveAt(int AIndex)
        {
            bool vResult = false;
            try
            {
                // An out-of-range index returns false without raising; an in-range row is removed
                // physically and leaves no Deleted state behind.
                if (AIndex >= 0 && AIndex < Rows.Count)
                {
                    Rows.RemoveAt(AIndex);
                    vResult = true;
                }
            }
            catch (Exception ex)
            {
                vResult = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 提交指定对象的更改
        /// </summary>
        /// <param name="ACtrlItem"></param>
        /// <returns></returns>
        public virtual bool AcceptChanges(TCtrlItem ACtrlItem)
        {
            bool vResult = false;
            DataRow vDataRow = ACtrlItem.Row;
            if (vDataRow != null)
            {
                // Accepting first makes the row Unchanged, or takes it out of the table if it was
                // Deleted, before Keys[0] is refreshed from ID.
                vDataRow.AcceptChanges();
                if (ACtrlItem.Keys == null)
                {
                    ACtrlItem.Keys = new object[1];
                }
                ACtrlItem.Keys[0] = ACtrlItem.ID;
                vResult = true;
            }
            else
            {
                vResult = false;
            }

            return vResult;
        }

        /// <summary>
        /// 保存批量对象处理过程
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>保存是否成功True/False</returns>
        public virtual bool Save(ref CErrorMsg AErrorObj)
        {
            // The base performs no save and returns false; the method is virtual so a subclass can
            // supply the save.
            return false;
        }

        /// <summary>
        /// 用schema实例直接merge 内容
        /// </summary>
        /// <param name="AdtbSource">datatable源</param>
        /// <returns>更新结果</returns>
        public bool Merge(DataTable AdtbSource)
        {
            bool vResult = false;
            // Both tables get the controller column before merging so their schemas agree on it;
            // note that this adds the column to the caller's source table.
            if (!this.Columns.Contains(m_CtrlItemName))
            {
                this.Columns.Add(m_CtrlItemName, typeof(object));
            }
            if (!AdtbSource.Columns.Contains(m_CtrlItemName))
            {
                AdtbSource.Columns.Add(m_CtrlItemName, typeof(object));
            }

            // With preserveChanges false, incoming values replace the current values of rows that
            // match on primary key.
            base.Merge(AdtbSource, false);

            TCtrlItem vCtrlObj = default(TCtrlItem);
            foreach (DataRow vDataRow in this.Rows)
            {
                // A DBNull or null value means the row has no controller yet. A new controller is
                // attached and the row accepted, so writing the column does not leave it Modified,
                // but any other pending change on that row is accepted too.
                vCtrlObj = vDataRow[m_CtrlItemName] != Convert.DBNull ? (TCtrlItem)vDataRow[m_CtrlItemName] : default(TCtrlItem);
                if (vCtrlObj == null)
                {
                    vCtrlObj = new TCtrlItem();
                    vCtrlObj.Row = vDataRow;
                    if (vCtrlObj.Keys == null)
                    {
                        vCtrlObj.Keys = new object[1];
                    }
                    vCtrlObj.Keys[0] = vCtrlObj.ID;
                    vDataRow[m_CtrlItemName] = vCtrlObj;
                    vDataRow.AcceptChanges();
                }
            }
            return vResult;
        }
        /// <summary>     
        /// 枚举器       
        /// </summary>  
        public virtual IEnumerator GetEnumerator()
        {
            // Uses yield, so rows are read only as the caller advances, in row order; Deleted rows
            // are skipped because reading their current version would throw.
            for (int i = 0; i < this.Rows.Count; i++)
            {
                DataRow drCurr = this.Rows[i];
                // Rows marked Deleted are skipped.
                if (drCurr.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // A row whose controller column is DBNull, for example one loaded through the
                // Delta setter, makes this cast throw InvalidCastException.
                TCtrlItem obj = (TCtrlItem)drCurr[m_CtrlItemName];
                yield return obj;
            }
        }

        /// <summary>
        /// The index counts Deleted rows as Rows and Count do, so it can differ from the item's
        /// position in the enumerator.
        /// </summary>
        public int IndexOf(TCtrlItem p_Object)
        {
            if (p_Object.Row != null)
            {
                return Rows.IndexOf(p_Object.Row);
            }
            return -1;
        }

        /// <summary>     
        /// 按条件查询业务集合  
        /// </summary>  
        /// <param name="p_FilterExpression">过滤表达式，根据字段按条件过滤数据集</param>  
        public List<TCtrlItem> Find(string p_FilterExpression)
        {
            // Returns null rather than an empty list when nothing matches. Select with only a
            // filter excludes Deleted rows, so their controllers are not read here.
            List<TCtrlItem> c_Result = null;
            DataRow[] rows = this.Select(p_FilterExpression);
            if (rows != null && rows.Length > 0)
            {
                c_Result = new List<TCtrlItem>();
                TCtrlItem vCtrlItem = default(TCtrlItem);
                foreach (DataRow vDataRow in rows)
                {
                    vCtrlItem = (TCtrlItem)vDataRow[m_CtrlItemName];
                    c_Result.Add(vCtrlItem);
                }
            }
            return c_Result;
        }

        /// <summary>     
        /// 按条件查询业务集合  
        /// </summary>      
        /// <param name="p_FilterExpression">过滤表达式，根据字段按条件过滤数据集</param>  
        /// <param name="p_Sort">排序表达式，根据字段进行排序</param>  
        public List<TCtrlItem> Find(string p_FilterExpression, string p_Sort)
        {
            // Same contract as the filter-only overload, with the matches ordered by p_Sort, for
            // example "Name DESC".
            List<TCtrlItem> c_Result = null;
            DataRow[] rows = this.Select(p_FilterExpression, p_Sort);
            if (rows != null && rows.Length > 0)
            {
                c_Result = new List<TCtrlItem>();
                TCtrlItem vCtrlItem = default(TCtrlItem);
                foreach (DataRow vDataRow in rows)
                {
                    vCtrlItem = (TCtrlItem)vDataRow[m_CtrlItemName];
                    c_Result.Add(vCtrlItem);
                }
            }
            return c_Result;
        }
        /// <summary> 
        /// 根据主键查对应的业务对象   
        /// </summary>  
        /// <param name="AKey">Key信息</param>  
        public TCtrlItem Find(object AKey)
        {
            TCtrlItem vResult = default(TCtrlItem);

            try
            {
                // Rows.Find requires a primary key on the table; without one it throws
                // MissingPrimaryKeyException, which the catch passes to RaiseException.
                DataRow vDataRow = this.Rows.Find(AKey);
                if (vDataRow != null)
                {
                    vResult = (TCtrlItem)vDataRow[m_CtrlItemName];
                }
                else
                {
                    vResult = default(TCtrlItem);
                }
            }
            catch (Exception ex)
            {
                vResult = default(TCtrlItem);
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary> 
        /// 根据主键查对应的业务对象   
        /// </summary>  
        /// <param name="AKeys">Key信息集</param>  
        public TCtrlItem Find(object[] AKeys)
        {
            TCtrlItem vResult = default(TCtrlItem);
            try
            {
                // AKeys must give one value per primary-key column, in key-column order.
                DataRow vDataRow = this.Rows.Find(AKeys);
                if (vDataRow != null)
                {
                    vResult = (TCtrlItem)vDataRow[m_CtrlItemName];
                }
                else
                {
                    vResult = default(TCtrlItem);
                }
            }
            catch (Exception ex)
            {
                vResult = default(TCtrlItem);
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }
        /// <summary>  
        /// 用ID查业务   
        /// </summary>  
        /// <param name="AID">Guid类型的ID</param>  
        public TCtrlItem FindByID(string AID)
        {
            TCtrlItem vResult = default(TCtrlItem);

            // Scans every non-Deleted controller with a case-insensitive comparison and keeps the
            // last match, not the first. A controller whose ID is null makes Equals throw.
            foreach (TCtrlItem var in this)
            {
                if (var.ID.Equals(AID, StringComparison.OrdinalIgnoreCase))
                {
                    vResult = var;
                }
            }
            return vResult;
        }
        /// <summary>  
        /// 用ID查业务   
        /// </summary>  
        /// <param name="AKeyName">主键名称</param>  
        /// <param name="AID">Guid类型的ID</param> 
        public TCtrlItem FindByID(string AKeyName, string AID)
        {
            TCtrlItem vResult = default(TCtrlItem);
            DataRow[] vRows;
            TCtrlItem v_Obj;
            // Doubling single quotes keeps the value inside the string literal, so a'b becomes
            // 'a''b', and a null AID becomes ''. AKeyName is inserted unescaped, so it must be a
            // plain column name. Only the first matching row is used.
            vRows = this.Select(string.Format("{0} = '{1}'", AKeyName, (AID ?? string.Empty).Replace("'", "''")));
            if (vRows.Length > 0)
            {
                v_Obj = GetObject(vRows[0]);
                vResult = v_Obj;
            }
            return vResult;
        }

        /// <summary>  
        /// 用ID查业务   
        /// </summary>  
        /// <param name="AKeyName">主键名称</param>  
        /// <param name="AID">ID</param> 
        public TCtrlItem FindByID(string AKeyName, long AID)
        {
            TCtrlItem vResult = default(TCtrlItem);
            DataRow[] vRows;
            TCtrlItem v_Obj;
            // The number is inserted as a bare literal; key name Id and value 42 give the filter
            // Id = 42. Only the first matching row is used.
            vRows = this.Select(string.Format("{0} = {1}", AKeyName, AID));
            if (vRows.Length > 0)
            {
                v_Obj = GetObject(vRows[0]);
                vResult = v_Obj;
            }
            return vResult;
        }

        /// <summary>
        /// 根据主键查对应的数据行
        /// </summary>
        /// <param name="AKey">主键</param>
        /// <returns>返回对应的数据行</returns>

        public DataRow FindDataRow(object AKey)
        {
            DataRow vResult = null;
            try
            {
                // Same primary-key lookup as Find(object), but it returns the row itself and
                // leaves the controller column unread.
                vResult = this.Rows.Find(AKey);
            }
            catch (Exception ex)
            {
                vResult = null;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>
        /// 根据多主键查对应的数据行
        /// </summary>
        /// <param name="AKeys">多主键</param>
        /// <returns></returns>
        public DataRow FindDataRow(object[] AKeys)
        {
            DataRow vResult = null;
            try
            {
                vResult = this.Rows.Find(AKeys);
            }
            catch (Exception ex)
            {
                vResult = null;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return vResult;
        }

        /// <summary>   
        /// 用AdrCurr行查业务   
        /// </summary>  
        /// <param name="AdrCurr">AdrCurr</param>  
        public virtual TCtrlItem GetObject(DataRow AdrCurr)
        {
            TCtrlItem v_Result = default(TCtrlItem);
            // Deleted rows expose only their Original version, so the version is chosen by row
            // state both for the DBNull test and for the read; a row without a controller yields
            // null.
            if (!(AdrCurr[m_CtrlItemName, AdrCurr.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default] is DBNull))
            {
                // A row already marked Deleted is read from its original version, so it still
                // yields its controller instead of throwing on the current version.
                if (AdrCurr.RowState == DataRowState.Deleted)
                {
                    v_Result = (TCtrlItem)AdrCurr[m_CtrlItemName, DataRowVersion.Original];
                }
                else
                {
                    v_Result = (TCtrlItem)AdrCurr[m_CtrlItemName];
                }
            }
            return v_Result;
        }

        /// <summary>  
        /// 用AdrCurr行查业务   
        /// </summary>
        /// <param name="AIndex">AdrCurr的序号</param>  
        public virtual TCtrlItem GetObject(int AIndex)
        {
            // Reads the current version, so an index pointing at a Deleted row throws
            // DeletedRowInaccessibleException, and a DBNull controller makes the cast throw.
            return (TCtrlItem)Rows[AIndex][m_CtrlItemName];
        }
        /// <summary>      
        /// 查询所有的业务集合  
        /// </summary>
        public List<TCtrlItem> FindAll()
        {
            List<TCtrlItem> vResult = new List<TCtrlItem>();
            TCtrlItem v_Obj = default(TCtrlItem);
            if (Count != 0)
            {
                //拿出更改，未动，新加
                DataTable vAddDataTable = this.GetChanges(DataRowState.Added);
                DataTable vModDataTable = this.GetChanges(DataRowState.Modified);
                DataTable vUnChanDataTable = this.GetChanges(DataRowState.Unchanged);
                DataRow vDataRow = null;
                if (vAddDataTable != null)
                {
                    for (int vAddDataTableRowCount = 0; vAddDataTableRowCount < vAddDataTable.Rows.Count; vAddDataTableRowCount++)
                    {
                        vDataRow = vAddDataTable.Rows[vAddDataTableRowCount];
                        v_Obj = (TCtrlItem)vDataRow[m_CtrlItemName];
                        vResult.Add(v_Obj);
                    }
                }
                if (vModDataTable != null)
                {
                    for (int vModDataTableRowCount = 0; vModDataTableRowCount < vModDataTable.Rows.Count; vModDataTableRowCount++)
                    {
                        vDataRow = vModDataTable.Rows[vModDataTableRowCount];
                        v_Obj = (TCtrlItem)vDataRow[m_CtrlItemName];
                        vResult.Add(v_Obj);
                    }
                }
                if (vUnChanDataTable != null)
                {
                    for (int vUnChanDataTableRowCount = 0; vUnChanDataTableRowCount < vUnChanDataTable.Rows.Count; vUnChanDataTableRowCount++)
                    {
                        vDataRow = vUnChanDataTable.Rows[vUnChanDataTableRowCount];
                        v_Obj = (TCtrlItem)vDataRow[m_CtrlItemName];
                        vResult.Add(v_Obj);
                    }
                }
            }
            // Reached when the table was empty or held only Deleted rows. If GetList then reports
            // success, every row is read straight from Rows by index, with no filtering by state.
            if (vResult.Count == 0 && GetList())
            {
                DataRow vDataRow = null;
                for (int vDataRowCount = 0; vDataRowCount < Count; vDataRowCount++)
                {
                    vDataRow = (DataRow)Rows[vDataRowCount];
                    v_Obj = (TCtrlItem)vDataRow[m_CtrlItemName];
                    vResult.Add(v_Obj);
                }
            }
            return vResult;
        }

        /// <summary>      
        /// 按条件查询所有的业务集合  
        /// </summary>  
        /// <param name="AFilterExp">查询条件</param>  
        public List<TCtrlItem> FindAll(string AFilterExp)
        {
            // Unlike Find(string), this returns an empty list rather than null when the table is
            // empty or nothing matches.
            List<TCtrlItem> vResult = new List<TCtrlItem>();
            if (Count != 0)
            {
                DataRow[] vDataRows = this.Select(AFilterExp);
                if (vDataRows != null)
                {
                    foreach (DataRow vDataRow in vDataRows)
                    {
                        vResult.Add((TCtrlItem)vDataRow[m_CtrlItemName]);
                    }
                }
            }
            return vResult;
        }

        /// <summary>     
        /// 按条件查询需要提交的业务集  
        /// </summary>  
        /// <param name="AEditState">需要提交的状态</param>  
        public List<TCtrlItem> GetChangeItems(DataRowState AEditState)
        {
            List<TCtrlItem> ResultList = new List<TCtrlItem>();
            try
            {
                // GetChanges accepts combined flags, so Added | Modified collects both kinds. Rows
                // in the Deleted state are read from their Original version, so a Deleted filter
                // yields the controllers of rows pending deletion. Any failure returns null after
                // RaiseException.
                DataTable dtbPartOfItems = this.GetChanges(AEditState);
                if (dtbPartOfItems != null)
                {
                    DataRow vDataRow = null;
                    TCtrlItem obj = default(TCtrlItem);
                    for (int i = 0; i < dtbPartOfItems.Rows.Count; i++)
                    {
                        vDataRow = dtbPartOfItems.Rows[i];
                        obj = (TCtrlItem)vDataRow[m_CtrlItemName, vDataRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default];
                        ResultList.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                ResultList = null;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return ResultList;
        }


        protected byte[] GetObjectData(TCtrlItem ACtrlItem)
        {
            // Exports a single controller's row. The row is imported into an empty clone, the
            // controller column is dropped, and the clone's Vdata bytes are returned, leaving the
            // live table untouched.
            ExDataTable vDataTable = CustomClone();
            DataRow[] vDataRows = new DataRow[1];
            vDataRows[0] = ACtrlItem.Row;
            vDataTable.CustomImportRow(this.Columns, vDataRows);
            if (vDataTable.Columns.Contains(m_CtrlItemName))
            {
                vDataTable.Columns.Remove(m_CtrlItemName);
            }
            return vDataTable.Vdata;
        }

        /// <summary>
        /// 返回一个NewIDSchema
        /// </summary>
        protected ExDataTable GetNewIDSchema(string ATableName)
        {
            // Builds a new CCommonOperation on each call and returns the schema it produces for
            // ATableName.
            CCommonOperation vOper = new CCommonOperation();
            return vOper.GetNewIDSchema(ATableName);
        }

        #endregion
    }
}
