/*
 * Stores and reads search engine definitions in the T_ProductCatalog_SearchEngine table for one
 * brand and catalog. Add inserts a new row with a freshly drawn engine ID. Remove marks an
 * existing row as deleted, and Save rewrites its code, name and facts. Each of these three runs
 * one statement inside a transaction and commits only when at least one row changed.
 * LoadSearchEngine reads either through a lazily created in-memory manager or straight from the
 * database, depending on the application type in the system configuration.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM callers reach
    /// this type only through the interfaces it implements, such as ISearchEngineService.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CSearchEngineDBManager : CBaseDBManager, ISearchEngineService
    {

        /// <summary>
        /// Holds the in-memory manager shared by every in-memory read; it stays null until
        /// FindMemDBManager first needs it.
        /// </summary>
        private CMemDBManager m_MemDBManager;




        public CSearchEngineDBManager()
        {
        }

        /// <summary>
        /// Creates the in-memory manager on first use and returns the same instance afterwards, so
        /// InitService runs once per CSearchEngineDBManager.
        /// </summary>
        private CMemDBManager FindMemDBManager()
        {
            if (m_MemDBManager == null)
            {
                m_MemDBManager = new CMemDBManager();
                // Initialization uses the user and brand held when this first call happens; the
                // cached instance keeps them even if m_UserInfo or m_BrandID change later.
                m_MemDBManager.InitService(m_UserInfo, m_BrandID);
            }
            return m_MemDBManager;
        }

        /// <summary>
        /// Takes the table name before the filter, but the in-memory manager's GetTable takes the
        /// filter first, so the call below swaps their order.
        /// </summary>
        private Boolean GetTable(string ATableName, string AFilterExp, out DataTable ATable, ref IErrorMsg AErrorObj)
        {
            ATable = null;
            CMemDBManager MyMemDBManager = FindMemDBManager();
            return MyMemDBManager.GetTable(AFilterExp, ATableName, out ATable, ref AErrorObj);
        }



        /// <summary>
        /// Builds one parameter per column, draws a new engine ID, inserts the row and commits.
        /// Returns true only when the insert changed rows and the commit reported no error;
        /// otherwise AErrorObj carries the failure.
        /// </summary>
        public Boolean Add(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            Boolean Result = false;

            try
            {
                IDataParameter[] MyDataParameters;
                IDataParameter lm_IDataParameter;
                Int64 ChangeRows;
                using (IDataAccess dataService = DataSvc)
                {
                    MyDataParameters = null;
                    lm_IDataParameter = null;

                    // Asks for nine parameter slots, one for each column filled below, indexes 0
                    // to 8.
                    DataSvc.CreateDBParameters(9, out MyDataParameters);

                    // The new ID is written into the caller's entity before the transaction
                    // starts, so the entity keeps this ID even when the insert later fails.
                    ASearchEngine.EngineID = DataSvc.MakeSequence(BrandConfigSequenceDefine.EngineIDID);

                    lm_IDataParameter = MyDataParameters[0];
                    lm_IDataParameter.ParameterName = "m_brand_id";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.BrandID;

                    lm_IDataParameter = MyDataParameters[1];
                    lm_IDataParameter.ParameterName = "m_catalog_id";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.CatalogID;

                    lm_IDataParameter = MyDataParameters[2];
                    lm_IDataParameter.ParameterName = "m_engine_id";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.EngineID;

                    lm_IDataParameter = MyDataParameters[3];
                    lm_IDataParameter.ParameterName = "m_code";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Code;

                    lm_IDataParameter = MyDataParameters[4];
                    lm_IDataParameter.ParameterName = "m_name";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Name;

                    lm_IDataParameter = MyDataParameters[5];
                    lm_IDataParameter.ParameterName = "m_facts";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Facts;

                    lm_IDataParameter = MyDataParameters[6];
                    lm_IDataParameter.ParameterName = "m_plugin_id";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.PluginID;

                    lm_IDataParameter = MyDataParameters[7];
                    lm_IDataParameter.ParameterName = "m_program_name";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.ProgramName;

                    // New rows start in the normal record state; Remove later switches this same
                    // column to the delete state instead of removing the row.
                    lm_IDataParameter = MyDataParameters[8];
                    lm_IDataParameter.ParameterName = "m_rec_state";
                    lm_IDataParameter.DbType = DbType.Int16;
                    lm_IDataParameter.Value = CBaseEntity.RecStatusNormal;


                    // If the transaction cannot begin, nothing is inserted and the method returns
                    // false with the error left in AErrorObj.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {

                        ChangeRows = DataSvc.Insert("T_ProductCatalog_SearchEngine", MyDataParameters, ref AErrorObj);

                        // Only a positive row count is committed; a zero count cancels the
                        // transaction and returns false.
                        if (ChangeRows > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                Result = true;
                            }
                            else
                            {
                                Result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception cancels the transaction, turns the exception message into a system
                // error in AErrorObj and writes it to the error log.
                DataSvc.CancelTrans(ref AErrorObj);
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", Ex.Message, Ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return Result;

        }

        /// <summary>
        /// Deletes softly by setting m_rec_state to the delete state on the row matching brand,
        /// catalog and engine. The row stays in the table, and the method returns true only when at
        /// least one row was updated and committed.
        /// </summary>
        public Boolean Remove(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            Boolean Result = false;
            try
            {
                // The three ? markers take the values of MyWhereDataParameters in order: brand,
                // catalog, engine.
                string MyFilterExp = "(m_brand_id = ?) and (m_catalog_id = ?) and (m_engine_id = ?)";
                IDataParameter[] MyUpdateDataParameters;
                IDataParameter[] MyWhereDataParameters;

                Int64 ChangeRows;
                using (IDataAccess dataService = DataSvc)
                {
                    MyUpdateDataParameters = null;
                    DataSvc.CreateDBParameters(1, out MyUpdateDataParameters);

                    MyUpdateDataParameters[0].ParameterName = "m_rec_state";
                    MyUpdateDataParameters[0].DbType = DbType.Int16;
                    MyUpdateDataParameters[0].Value = CBaseEntity.RecStatusDelete;



                    MyWhereDataParameters = null;
                    DataSvc.CreateDBParameters(3, out MyWhereDataParameters);

                    // The brand comes from this manager's m_BrandID, not from the entity, while
                    // catalog and engine come from the entity.
                    MyWhereDataParameters[0].Value = m_BrandID;
                    MyWhereDataParameters[1].Value = ASearchEngine.CatalogID;
                    MyWhereDataParameters[2].Value = ASearchEngine.EngineID;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {

                        ChangeRows = DataSvc.Update("T_ProductCatalog_SearchEngine", MyFilterExp,
                        MyUpdateDataParameters, MyWhereDataParameters, ref AErrorObj);

                        // Zero rows, for example when no row has this brand, catalog and engine,
                        // cancels the transaction and returns false.
                        if (ChangeRows > 0)
                        {

                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                Result = true;
                            }
                            else
                            {
                                Result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", Ex.Message, Ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
            return Result;
        }



        /// <summary>
        /// Updates only m_code, m_name and m_facts of the row matching brand, catalog and engine.
        /// Plugin ID, program name and record state stay unchanged.
        /// </summary>
        public Boolean Save(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            Boolean Result = false;

            try
            {
                string MyFilterExp = "(m_brand_id = ?) and (m_catalog_id = ?) and (m_engine_id = ?)";
                IDataParameter[] MyUpdateDataParameters;
                IDataParameter[] MyWhereDataParameters;
                IDataParameter lm_IDataParameter;
                Int64 ChangeRows;
                using (IDataAccess dataService = DataSvc)
                {
                    MyUpdateDataParameters = null;
                    MyWhereDataParameters = null;

                    lm_IDataParameter = null;

                    DataSvc.CreateDBParameters(3, out MyUpdateDataParameters);

                    lm_IDataParameter = MyUpdateDataParameters[0];
                    lm_IDataParameter.ParameterName = "m_code";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Code;

                    lm_IDataParameter = MyUpdateDataParameters[1];
                    lm_IDataParameter.ParameterName = "m_name";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Name;

                    lm_IDataParameter = MyUpdateDataParameters[2];
                    lm_IDataParameter.ParameterName = "m_facts";
                    lm_IDataParameter.DbType = DbType.String;
                    lm_IDataParameter.Value = ASearchEngine.Facts;


                    // These values fill the three ? markers of MyFilterExp in order; as in Remove,
                    // the brand is taken from m_BrandID.
                    DataSvc.CreateDBParameters(3, out MyWhereDataParameters);

                    MyWhereDataParameters[0].Value = m_BrandID;
                    MyWhereDataParameters[1].Value = ASearchEngine.CatalogID;
                    MyWhereDataParameters[2].Value = ASearchEngine.EngineID;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        ChangeRows = DataSvc.Update("T_ProductCatalog_SearchEngine", MyFilterExp, MyUpdateDataParameters, MyWhereDataParameters, ref AErrorObj);

                        // An update that matched no row leads to a cancel and a false result, not
                        // to an insert.
                        if (ChangeRows > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                Result = true;
                            }
                            else
                            {
                                Result = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", Ex.Message, Ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return Result;
        }



        /// <summary>
        /// 加载搜索引擎
        /// </summary>
        /// <param name="AProductCatalog">产品目录</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>结果</returns>
        public CSearchEngineDefineEntity[] LoadSearchEngine(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            // Null is the result for a failed read or an exception; a successful read yields one
            // entity per matching row.
            CSearchEngineDefineEntity[] ArrSearchEngine = null;
            try
            {
                DataTable MyResultValues = null;
                CSearchEngineDefineEntity MySearchEngine = null;
                Boolean isExecute = false;
                // PartSales and MdmRead applications read from the in-memory copy with a literal
                // filter; every other application type queries the database with bound parameters.
                if (m_SysConfigRole.AppRole.AppType == EAppType.PartSales || m_SysConfigRole.AppRole.AppType == EAppType.MdmRead)
                {
                    #region 从内存基本信息库查询
                    string MyFilterExp = "({0} = '{1}') and ({2} = '{3}')";
                    // With brand B1 and catalog C1 this yields "(m_brand_id = 'B1') and
                    // (m_catalog_id = 'C1')". The brand comes from m_BrandID here, while the
                    // database branch uses AProductCatalog.BrandID.
                    MyFilterExp = string.Format(MyFilterExp, "m_brand_id", m_BrandID
                        , "m_catalog_id", AProductCatalog.CatalogID);
                    isExecute = GetTable("T_ProductCatalog_SearchEngine", MyFilterExp, out MyResultValues, ref AErrorObj);
                    #endregion
                }
                else
                {
                    using (IDataAccess dataService = DataSvc)
                    {
                        string MyFilterExp = "(m_brand_id = ?) and (m_catalog_id = ?)";
                        CCommonOperation.TransactSQLString(ref MyFilterExp);

                        IDataParameter[] MyDataParameters1 = null;
                        DataSvc.CreateDBParameters(2, out MyDataParameters1);
                        MyDataParameters1[0].Value = AProductCatalog.BrandID;
                        MyDataParameters1[1].Value = AProductCatalog.CatalogID;
                        string m_strSelectExp = "*";
                        // A Select result above zero counts as success, so in this branch no
                        // matching rows means isExecute is false and the method returns null
                        // rather than an empty array.
                        isExecute = DataSvc.Select("T_ProductCatalog_SearchEngine", m_strSelectExp, MyFilterExp, out MyResultValues, MyDataParameters1, ref AErrorObj) > 0;
                    }
                }
                if (isExecute)
                {
                    DataRow row = null;
                    // The array has exactly as many slots as rows, and each row is turned into an
                    // entity through RowToObject in the same order.
                    ArrSearchEngine = new CSearchEngineDefineEntity[MyResultValues.Rows.Count];

                    for (int i = 0; i < MyResultValues.Rows.Count; i++)
                    {
                        row = MyResultValues.Rows[i];
                        MySearchEngine = new CSearchEngineDefineEntity();
                        MySearchEngine.RowToObject(row);
                        ArrSearchEngine[i] = MySearchEngine;
                    }
                }
                else
                {
                    ArrSearchEngine = null;
                    // The error log is written from whatever AErrorObj already holds from the
                    // failed read.
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }
            catch (System.Exception Ex)
            {
                ArrSearchEngine = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", Ex.Message, Ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return ArrSearchEngine;
        }






    }
}
