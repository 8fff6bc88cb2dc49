/*
 * Takes matching database rows out of use inside a transaction on the IDataAccess passed to the
 * constructor. DeleRecordOnSingleCondition1 deletes the rows, and RemoveRecordOnSingleCondition
 * instead sets their m_rec_state column to 1. Both methods bind two values by position into the
 * caller's condition expression. Both commit only when at least one row was affected and otherwise
 * cancel the transaction and return false; on an exception they cancel and throw a new Exception
 * naming the table. Each method wraps the shared DataAccessObj in a using block, so the object is
 * disposed when the call ends.
 */
using System;
using quaveTia.Common.Data;
using quaveTia.Common;
using System.Data;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
        public class DBHelper
        {
            /// <summary>
            /// The one data-access object that every call works on. Both public methods dispose it
            /// on exit through their using blocks.
            /// </summary>
            private IDataAccess m_DataAccessObj;
            protected IDataAccess DataAccessObj
            {
                get { return m_DataAccessObj; }
                set { m_DataAccessObj = value; }
            }

            private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
            protected ErrorManagerHelper ErrorManager
            {
                get { return m_ErrorManager; }
            }

            /// <summary>
            /// Passed by ref into every BeginTrans, Delete, Update, Commit and Cancel call in this
            /// class, each of which may replace it.
            /// </summary>
            protected IErrorMsg m_ErrorObj = new CErrorMsg();

            public DBHelper(IDataAccess ADataAccess)
            {
                m_DataAccessObj = ADataAccess;
            }

            /// <summary>
            /// AConditionExp must use exactly two parameters, filled in order by AFiledValue and
            /// then AFiledValue2. Returns true only when at least one row was deleted and the
            /// transaction committed.
            /// </summary>
            public bool DeleRecordOnSingleCondition1(string ATableName,
                                                 string AConditionExp,
                                                 object AFiledValue,
                                                 object AFiledValue2)
            {
                bool Result = false;
                long LineCount;
                using (IDataAccess da = this.DataAccessObj)
                {
                    // BeginTrans runs before the try block, so a failure there propagates without
                    // CancelTrans being called.
                    DataAccessObj.BeginTrans(ref m_ErrorObj);
                    try
                    {
                        #region SetValue
                        IDataParameter[] dpParams = null; ;
                        // Only the Value of each parameter is set here; names and types stay as
                        // CreateDBParameters produced them.
                        DataAccessObj.CreateDBParameters(2, out dpParams);
                        dpParams[0].Value = AFiledValue;
                        dpParams[1].Value = AFiledValue2;
                        string strConditions = AConditionExp;


                        LineCount = DataAccessObj.Delete(ATableName, strConditions, dpParams, ref m_ErrorObj);
                        #endregion

                        // A condition that matches no rows is not an error: the transaction is
                        // cancelled and the method returns false.
                        if (LineCount > 0)
                        {
                            DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                            Result = true;
                        }
                        else
                        {
                            DataAccessObj.CancelTrans(ref m_ErrorObj);
                            Result = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // The message carries only the table name; the caught exception is not
                        // attached as the inner exception.
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                        throw new Exception("DBHelper.DeleteData in " + ATableName);
                    }
                }
                return Result;
            }
            /// <summary>
            /// Same parameter contract and result rule as DeleRecordOnSingleCondition1, but the
            /// matching rows are kept and only their m_rec_state is set to 1.
            /// </summary>
            public bool RemoveRecordOnSingleCondition(string ATableName,
                    string AConditionExp, object AFiledValue, object AFiledValue2)
            {
                bool Result = false;

                long LineCount = 0;
                using (IDataAccess da = this.DataAccessObj) 
                {
                    DataAccessObj.BeginTrans(ref m_ErrorObj);
                    try
                    {
                        #region SetValue
                        IDataParameter[] dpParams = null;
                        DataAccessObj.CreateDBParameters(2, out dpParams);
                        dpParams[0].Value = AFiledValue;
                        dpParams[1].Value = AFiledValue2;
                        string strConditions = AConditionExp;

                        // dpData holds the column value to write, while dpParams holds the two
                        // condition values.
                        IDataParameter[] dpData = null;
                        DataAccessObj.CreateDBParameters(1, out dpData);
                        // The parameter is named after the column m_rec_state and carries the
                        // Int16 value 1.
                        dpData[0].ParameterName = "m_rec_state";
                        dpData[0].DbType = DbType.Int16;
                        dpData[0].Value = 1;
                        LineCount = DataAccessObj.Update(ATableName, strConditions, dpData,
                                                                     dpParams, ref m_ErrorObj);
                        #endregion

                        // Commits only when at least one row was updated; with no match the
                        // transaction is cancelled and false is returned.
                        if (LineCount > 0)
                        {
                            DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                            Result = true;
                        }
                        else
                        {
                            DataAccessObj.CancelTrans(ref m_ErrorObj);
                            Result = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // As in the delete method, the original exception is dropped and only the
                        // table name is reported.
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                        throw new Exception("DBHelper.RemoveData in " + ATableName);
                    }
                }
                return Result;

            }

        }

}
