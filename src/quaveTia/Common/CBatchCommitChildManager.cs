/*
 * Holds one table of pending rows for a master object and pushes that table's added, modified and
 * deleted rows to the master, then to each of the master's child batch-commit objects.
 * SetCommitData loads the rows: it finds the entry whose m_1 column matches the table name given
 * to Init, unpacks the nested table in its m_2 column into m_Table, and hands any further nested
 * child data to every child object. BatchAdd and BatchSave write the master rows first and then
 * the children. BatchRemove works the other way round, removing children before the master rows.
 * All three treat a missing or unchanged m_Table as a successful master step, so the children
 * still run. GetParentRow and GetParentID look up a parent row, or a newly assigned ID, through a
 * table keyed on new IDs.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 批量提交子操作对象管理器类
    /// </summary>
    public class CBatchCommitChildManager:CBaseBatchCommit
    {
        /// <summary>
        /// The master's rows for this manager's table. The first SetCommitData call creates it, and
        /// later calls clear and reuse it. The DataRowState of its rows (Added, Modified, Deleted)
        /// decides what each batch operation sends.
        /// </summary>
        private ExDataTable m_Table;
        /// <summary>
        /// Raw bytes of the child data found by the last SetCommitData call; only SetCommitData
        /// writes this field.
        /// </summary>
        private byte[] m_ChildData;
        private CBatchCommitManager m_BatchCommitManager = new CBatchCommitManager();

        /// <summary>
        /// Lookup key matched against column m_1 of the table passed to SetCommitData; it stays
        /// empty until Init runs.
        /// </summary>
        private string m_TableName = string.Empty;

        #region 公共方法组
        public CBatchCommitChildManager()
		{
		}
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <param name="ADataSvc">数据操作服务</param>
        public void Init(string ATableName,IDataAccess ADataSvc)
        {
            // Init has to run before SetCommitData, or the Find there searches for the empty
            // string.
            m_TableName = ATableName;

            m_DataSvc = ADataSvc;
        }


        /// <summary>
        /// 设置对象的提交子数据
        /// </summary>
        /// <param name="AMasterObject">主对象</param>
        /// <param name="ATable">数据表</param>
        /// <returns>成功返回True.</returns>
        public bool SetCommitData(IBatchCommitChild AMasterObject,ExDataTable ATable)
        {
            // Result stays false unless the parameters pass the check, the table has rows, a row
            // matches the table name and its nested table has at least one row.
            bool Result = false;

            // m_Table is reset at the start, so a call that fails or finds no match leaves it
            // empty instead of holding the previous rows, and the later batch calls then see no
            // changes.
            if(m_Table == null)
            {
                m_Table = new ExDataTable();
            }
            else
            {
                m_Table.Clear();
            }

            if(CheckMethodParameters(ATable))
            {
                if(ATable.Rows.Count > 0)
                {
                    // Making m_1 the primary key is what lets Rows.Find look up by table name;
                    // this also changes the caller's table, and a repeated name in m_1 makes this
                    // assignment throw.
                    ATable.PrimaryKey = new DataColumn[] { ATable.Columns["m_1"] };

                    // Null when the incoming table has no entry for this table name; Result then
                    // stays false.
                    DataRow DRResult = ATable.Rows.Find(m_TableName);

                    if(DRResult != null)
                    {
                        ExDataTable ChildTable = new ExDataTable();

                        // The matched row's m_2 column holds a nested packed table, and only its
                        // first row is read below.
                        ChildTable.Vdata = ExConvert.ToBytes(DRResult["m_2"]);

                        // That first row's m_1 bytes become m_Table.Delta, and its optional m_2
                        // bytes carry the child data.
                        if(ChildTable.Rows.Count > 0)
                        {
                            DataRow DRChildResult = ChildTable.Rows[0];

                            // 设置Table信息支持批量提交
                            m_Table.Delta = ExConvert.ToBytes(DRChildResult["m_1"]);


                            //判断有否提交的子对象信息
                            if(ChildTable.Columns.Contains("m_2") 
                                && !Convert.IsDBNull(DRChildResult["m_2"]))
                            {
                                    //如果存在
                                        m_ChildData = ExConvert.ToBytes(DRChildResult["m_2"]); //获取子对象数据
                                        // One ChildDataTable is built from the child bytes, and
                                        // the same instance is given to every child object in
                                        // turn.
                                        ExDataTable ChildDataTable = new ExDataTable();
                                        ChildDataTable.Vdata = m_ChildData;

                                        //获取子对象
                                        List<IBatchCommitChild> BatchCommitChildObjs = AMasterObject.GetChildBatchCommit();

                                        //如果子对象不为空
                                        if(BatchCommitChildObjs != null)
                                        {
                                            //分别设置子对象的数据
                                            foreach(IBatchCommitChild ChildObj in BatchCommitChildObjs)
                                            {
                                                // Each child gets the whole nested table, not a
                                                // slice of it.
                                                ChildObj.SetCommitData(ChildDataTable);
                                            }
                                        }
                            }

                            // Success needs only the nested table's first row; missing child data
                            // or a null child list still returns true.
                            Result = true;
                        }
                    }
                }
            }

            // False here means m_Table was left empty by the reset above.
            return Result;
        }

        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="AMasterObject"></param>
        /// <param name="AParentTable"></param>
        /// <param name="AParentIDTable"></param>
        /// <param name="AResultTable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool BatchAdd(IBatchCommitChild AMasterObject,DataTable AParentTable,ExDataTable AParentIDTable,out ExDataTable AResultTable,ref IErrorMsg AErrorObj)
        {
            // Starts false but is set on every path through the try block, or by the catch.
            bool Result = false;
            // Local error object for exceptions caught in this method; the finally block merges it
            // into AErrorObj, so the caller sees both the master's and the children's errors.
            IErrorMsg ErrObj = new CErrorMsg();

            // Assigned before the try block so the out parameter is set even when an exception is
            // thrown.
            AResultTable = GetResultTableSchema();

            // Gathers one row per child that returned a result table: column m_1 holds the child's
            // Name and m_2 holds that child's result bytes.
            ExDataTable ChildReturnVdata = GetChildResultTableSchema();

            GetResultTableSchema();

            ExDataTable ChildResultTable = null;

            try
            {
                DataTable ReturnTable = null;
                ExDataTable NewIDTable = null;

                //获取当前结果
                if(m_Table != null)
                {
                    // Only rows in the Added state are sent; GetChanges returns null when there
                    // are none.
                    ReturnTable = m_Table.GetChanges(DataRowState.Added);

                    //获取新ID表结构
                    NewIDTable = GetNewIDSchema("NewIDFieldDefine");

                    //执行添加父表的批量添加
                    if(ReturnTable != null && ReturnTable.Rows.Count > 0)
                    {
                        // NewIDTable is passed by ref so the master can fill in the IDs it
                        // assigns, and that same table is handed on to every child.
                        Result = AMasterObject.BatchAddToDB(ReturnTable,AParentTable,AParentIDTable,ref NewIDTable,ref AErrorObj);
                    }
                    else
                    {
                        // With no added rows the master step counts as done, so the children are
                        // still processed.
                        Result = true;
                    }
                }
                else
                {
                    Result = true;
                }

                //判断父表是否更新成功
                if(Result == true)
                {
                    // Runs only after the master step succeeded, so children can use the new IDs
                    // the master produced.
                    List<IBatchCommitChild> BatchCommitChildObjs = AMasterObject.GetChildBatchCommit();
                    //执行子表的批量提交
            if(BatchCommitChildObjs != null)
            {
                // Each child receives ReturnTable (null when m_Table was null) together with
                // NewIDTable. The loop stops at the first child that returns false, and children
                // already processed are not undone here.
                foreach(IBatchCommitChild BatchCommitChildObj in BatchCommitChildObjs)
                        {
                            //执行批量添加子对象
                            Result = BatchCommitChildObj.BatchAdd(ReturnTable,NewIDTable,out ChildResultTable,ref AErrorObj);

                            if (Result == true)
                            {

                                // A successful child that returns no table adds no row to
                                // ChildReturnVdata.
                                if (ChildResultTable != null)
                                {
                                    DataRow DRChildReturn = ChildReturnVdata.NewRow();
                                        DRChildReturn["m_1"] = BatchCommitChildObj.Name;
                                        DRChildReturn["m_2"] = ChildResultTable.Vdata;

                                        ChildReturnVdata.Rows.Add(DRChildReturn);
                                    // Marks the row Unchanged so later change tracking on
                                    // ChildReturnVdata does not report it as Added.
                                    DRChildReturn.AcceptChanges() ;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                    }

                    // The result always gets exactly one row once the master succeeded, even when
                    // a child failed and broke the loop. For example, if the second of three
                    // children fails, m_2 holds only the first child's result and the method
                    // returns false.
                    DataRow DRReturnVdata = AResultTable.NewRow();
                    //设置表的新ID
                    if (NewIDTable != null)
                    {
                        DRReturnVdata["m_1"] = NewIDTable.Vdata;
                    }

                    if (ChildReturnVdata != null)
                    {
                        DRReturnVdata["m_2"] = ChildReturnVdata.Vdata;
                    }

                    AResultTable.Rows.Add(DRReturnVdata);
                    // AcceptChanges leaves the single result row in the Unchanged state for the
                    // caller.
                    AResultTable.AcceptChanges();
                }
            }
            catch(Exception Ex)
            {
                Result = false;
                // The exception is recorded in the local ErrObj, which the finally block then
                // merges into the caller's error object.
                ErrorTransact(Ex,ref ErrObj);
            }
            finally
            {
                // Runs on every path, so errors from the children (already in AErrorObj) and
                // exceptions caught here end up in one object.
                AErrorObj = m_ErrorManager.MergeError(ErrObj, AErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="AMasterObject"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool BatchSave(IBatchCommitChild AMasterObject,ref IErrorMsg AErrorObj)
        {
            // Starts false but is set on every path through the try block, or by the catch.
            bool Result = false;

             
            try
            {
                if (m_Table != null)
                {
                    // Only rows in the Modified state are sent to the master.
                    DataTable DTReturn = m_Table.GetChanges(DataRowState.Modified);

                    if (DTReturn != null && DTReturn.Rows.Count > 0)
                    {
                        // The ModifiedFields property is copied from m_Table onto the change set
                        // so that BatchSaveToDB receives it together with the rows.
                        byte[] ModifiedFields=m_Table.GetDataPropertyValue("ModifiedFields");
                        ((ExDataTable)DTReturn).AddProperty("ModifiedFields", ModifiedFields);
                        //执行父表操作
                        Result = AMasterObject.BatchSaveToDB(DTReturn,ref AErrorObj);
                    }
                    else
                    {
                        // With no modified rows the master step counts as done, so the children
                        // still save.
                        Result = true;
                    }
                }
                else
                {
                    Result = true;
                }

                // Children save only after the master saved.
                if(Result == true)
                {
                    IList<IBatchCommitChild> BatchCommitChildObjs = AMasterObject.GetChildBatchCommit();
                    
                    //存在提交的情况下
                    if(BatchCommitChildObjs != null && BatchCommitChildObjs.Count >0)
                    {
                        //执行子表的批量保存
                        foreach(IBatchCommitChild BatchCommitChildObj in BatchCommitChildObjs)
                        {
                            //执行批量保存
                            Result = BatchCommitChildObj.BatchSave(ref AErrorObj);
                            // The first failing child stops the loop; children that already saved
                            // stay saved as far as this method is concerned.
                            if(Result == false)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch(Exception Ex)
            {
                Result = false;
                // Unlike BatchAdd, exceptions here are written straight into the caller's error
                // object.
                ErrorTransact(Ex,ref AErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="AMasterObject"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool BatchRemove(IBatchCommitChild AMasterObject,ref IErrorMsg AErrorObj)
        {
            // Starts false but is set on every path through the try block, or by the catch.
            bool Result = false;

            try
            {
                // Removal runs children first and master rows second, the reverse of add and save.
                IList<IBatchCommitChild> BatchCommitChildObjs = AMasterObject.GetChildBatchCommit();
                
                //存在提交的情况下
                if(BatchCommitChildObjs != null && BatchCommitChildObjs.Count >0)
                {
                    // The first failing child stops the loop, and the master rows are then not
                    // removed.
                    foreach(IBatchCommitChild BatchCommitChildObj in BatchCommitChildObjs)
                    {
                        //执行批量删除
                        Result = BatchCommitChildObj.BatchRemove(ref AErrorObj);
                        if(Result == false)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A master with no children goes straight on to removing its own rows.
                    Result = true;
                }

                if(Result == true)
                {
                    if(m_Table != null)
                    {
                        // Only rows in the Deleted state are sent to the master.
                        DataTable DTReturn = m_Table.GetChanges(DataRowState.Deleted);

                        //执行父表的批量删除
                        if(DTReturn != null && DTReturn.Rows.Count > 0)
                        {
                            // The master's deleted rows are sent only after every child removal
                            // succeeded.
                            Result = AMasterObject.BatchRemoveFormDB(DTReturn,ref AErrorObj);
                        }
                        else
                            Result = true;
                    }
                    else
                    {
                        Result = true;    
                    }
                }
            }
            catch(Exception Ex)
            {
                Result = false;
                // Exceptions are written straight into the caller's error object, as in BatchSave.
                ErrorTransact(Ex,ref AErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 根据条件获取父表行数据
        /// </summary>
        /// <param name="AParentTable">父表</param>
        /// <param name="AParentIDTable">父表新ID表</param>
        /// <param name="AConditExp">条件表达式</param>
        /// <returns>行数据</returns>
        public DataRow GetParentRow(DataTable AParentTable,ExDataTable AParentIDTable,string AConditExp)
        {
            // Null is returned when either table fails the parameter check or no row matches.
            DataRow Result = null;

            if(CCommonOperation.CheckMethodParameters(AParentTable,AParentIDTable))
            {
                // Sets the key on the ID table as a side effect; the search below runs on
                // AParentTable only.
                SetNewIDTablePK(AParentIDTable);

                // AConditExp is a DataTable.Select filter expression, and the first matching row
                // is taken.
                DataRow[] DRs = AParentTable.Select(AConditExp);
                if (DRs.Length > 0)
                {
                    Result = DRs[0];
                }
            }
            return Result;
        }

        /// <summary>
        /// 获父对象ID
        /// </summary>
        /// <param name="AParentIDTable"></param>
        /// <param name="ATarget"></param>
        /// <returns></returns>
        public object GetParentID(ExDataTable AParentIDTable,object ATarget)
        {
            // Falls back to ATarget itself whenever no mapped ID is found.
            object Resultt = null;

            if(CCommonOperation.CheckMethodParameters(AParentIDTable))
            {
                SetNewIDTablePK(AParentIDTable);

                // ATarget is converted to an integer and looked up on the ID table's key. For
                // example, if the table has a row keyed 5 whose m_ID is 1024, then ATarget 5
                // returns 1024.
                DataRow DR = AParentIDTable.Rows.Find(ExConvert.ToInt32(ATarget));
                if(DR != null)
                {
                    Resultt = DR["m_ID"];
                }
                else
                {
                    // An ID with no mapping is returned unchanged, so IDs that were not newly
                    // assigned pass straight through.
                    Resultt  = ATarget;
                }
            }
            else
            {
                Resultt  = ATarget;
            }

            return Resultt;
        }

        #endregion
}
}
