/*
 * Stores and reads designer sector records in table T_Designer_Sectors through the inherited
 * DataSvc data-access service. Add inserts a row with a freshly generated sector ID. Remove marks
 * a row with the delete record state through an update, and Save updates its editable columns.
 * Each of these three runs one statement in a transaction, commits only when at least one row
 * changed, and cancels otherwise. Load fills an entity from each row, taken either from a lazily
 * created in-memory manager or from a parameterized select, depending on the application type.
 * Errors return through the ref error object, and exceptions are also written to the error log.
 */
using System;
using System.Runtime.InteropServices;

using System.Data;

using quaveTia.Common;

using Albelia.PartPlatform.Common.Entity;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 描述: 设计师模板方案数据库管理器
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDesignerSectorDBManager : CBaseDBManager, IDesignerSectorService, IService
    {
        /// <summary>
        /// Null until the first FindMemDBManager call, then reused for every later memory read by
        /// this instance.
        /// </summary>
        private CMemDBManager m_MemDBManager;

        /// <summary>
        /// 类构造函数
        /// </summary>
        public CDesignerSectorDBManager()
            : base()
        {
        }

        #region private


        /// <summary>
        /// 获得内存库管理器的引用
        /// </summary>
        private CMemDBManager FindMemDBManager()
        {
            // The manager is built and initialized only once, so InitService sees m_UserInfo and
            // m_BrandID as they were on the first call; later changes to them never reach the
            // cached manager.
            if (m_MemDBManager == null)
            {
                m_MemDBManager = new CMemDBManager();
                m_MemDBManager.InitService(m_UserInfo, m_BrandID);
            }
            return m_MemDBManager;
        }

        /// <summary>
        /// 获取 仅内部调用内存库 数据表方法
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <param name="AFilterExp">查询条件</param>
        /// <param name="ATable">返回数据表</param>
        /// <param name="AErrorObj">返回错误对象</param>
        bool GetTable(string ATableName, string AFilterExp, out DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool lv_RetVal = false;
            ATable = null;
            CMemDBManager lv_MemDbMng = FindMemDBManager();
            // CMemDBManager.GetTable takes the filter first and the table name second, the reverse
            // of this wrapper's parameters, so keep the swap when editing either signature.
            lv_RetVal = lv_MemDbMng.GetTable(AFilterExp, ATableName, out ATable, ref AErrorObj);
            return lv_RetVal;
        }

        #endregion

        #region IDesignerSectorService 成员

        /// <summary>
        /// 描述:向数据库添加一个设计师模板方案
        /// </summary>
        /// <param name="ADesignerSector">要添加的一个设计师模板方案的实例</param>
        /// <param name="AErrorObj">返回的错误对象</param>
        public bool Add(CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            // Becomes true only when the insert changed a row and the commit reported no error;
            // every other path leaves it false.
            bool lv_RetVal = false;
            try
            {

                // The using block disposes the reference obtained from DataSvc when the block
                // ends, including the early return after a failed BeginTrans, while the body keeps
                // calling DataSvc directly.
                using (IDataAccess da = DataSvc)
                {

                    IDataParameter[] lv_DBParameters = null;
                    IDataParameter dbParam = null;

                    // Exactly 15 slots are created, and indices 0 to 14 below each get a name,
                    // type and value, so a column added or removed must change this count too.
                    DataSvc.CreateDBParameters(15, out lv_DBParameters);

                    // The generated ID is written into the caller's entity before the insert runs,
                    // so the entity keeps the new SectorID even when the insert or commit later
                    // fails.
                    ADesignerSector.SectorID = DataSvc.MakeSequence(BrandConfigSequenceDefine.SectorID, "", 6, DBFieldDataType.CDT_Long);

                    dbParam = lv_DBParameters[0];
                    dbParam.ParameterName = "m_brand_id";
                    dbParam.DbType = System.Data.DbType.String;
                    // The brand comes from the entity here, while Remove and Save match rows on
                    // the manager's m_BrandID, so an entity whose BrandID differs can be inserted
                    // but not found by them.
                    dbParam.Value = ADesignerSector.BrandID;

                    dbParam = lv_DBParameters[1];
                    dbParam.ParameterName = "m_designer_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DesignerID;

                    dbParam = lv_DBParameters[2];
                    dbParam.ParameterName = "m_sector_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.SectorID;

                    dbParam = lv_DBParameters[3];
                    dbParam.ParameterName = "m_name";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Name;

                    dbParam = lv_DBParameters[4];
                    dbParam.ParameterName = "m_display_name";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DisplayName;

                    dbParam = lv_DBParameters[5];
                    dbParam.ParameterName = "m_facts";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Facts;

                    dbParam = lv_DBParameters[6];
                    dbParam.ParameterName = "m_iscustom";
                    dbParam.DbType = System.Data.DbType.Boolean;
                    dbParam.Value = ADesignerSector.IsCustom;

                    dbParam = lv_DBParameters[7];
                    dbParam.ParameterName = "m_remark";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Remark;

                    dbParam = lv_DBParameters[8];
                    dbParam.ParameterName = "m_sector_searcher_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.SearcherIDBySector;

                    dbParam = lv_DBParameters[9];
                    dbParam.ParameterName = "m_sector_designer_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DesignerIDBySector;

                    dbParam = lv_DBParameters[10];
                    dbParam.ParameterName = "m_description";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Description;

                    dbParam = lv_DBParameters[11];
                    dbParam.ParameterName = "m_default_partdefine_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultPartDefineID;

                    dbParam = lv_DBParameters[12];
                    dbParam.ParameterName = "m_default_template_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultTemplateID;

                    dbParam = lv_DBParameters[13];
                    dbParam.ParameterName = "m_default_params";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultParams;

                    dbParam = lv_DBParameters[14];
                    dbParam.ParameterName = "m_rec_state";
                    dbParam.DbType = System.Data.DbType.Int16;
                    // New rows always start in the normal record state, which Remove later
                    // switches to the delete state.
                    dbParam.Value = CBaseEntity.RecStatusNormal;

                    //DbsTrans
                    DataSvc.BeginTrans(ref AErrorObj);
                    // A failed BeginTrans returns false before any insert, and AErrorObj keeps the
                    // error it set.
                    if (!AErrorObj.IsOK)
                    {
                        return false;
                    }
                    // The affected-row count decides the outcome: zero rows leads to CancelTrans
                    // and false, just like a failed commit.
                    long lv_ChangeCnt = DataSvc.Insert("T_Designer_Sectors", lv_DBParameters, ref AErrorObj);
                    if (lv_ChangeCnt > 0)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            lv_RetVal = true;
                        }
                        else
                        {
                            // A commit that reports an error is followed by CancelTrans, and the
                            // method returns false.
                            DataSvc.CancelTrans(ref AErrorObj);
                            lv_RetVal = false;
                        }

                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                        lv_RetVal = false;
                    }
                    //End
                }
            }
            catch (System.Exception E)
            {
                //DbsTrans
                DataSvc.CancelTrans(ref AErrorObj);
                // This catch handles exceptions from anywhere in the try, including ones thrown
                // before BeginTrans such as in sequence generation, and CancelTrans above is
                // called in every such case.
                lv_RetVal = false;
                // The exception message is recorded in AErrorObj under the Error_SysException key,
                // then logged, with m_IsOutputLog passed to the logger.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return lv_RetVal;
        }

        /// <summary>
        /// 描述:从数据库中删除一个设计师模板方案
        /// </summary>
        /// <param name="ADesignerSector">要删除的一个设计师模板方案的实例</param>
        /// <param name="AErrorObj">返回的错误对象</param>
        /// <returns>如果删除成功则为true，如果删除失败则为false</returns>
        public bool Remove(CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            // True only when the update matched at least one row and the commit succeeded.
            bool lv_RetVal = false;
            try
            {
                using (IDataAccess da = DataSvc)
                {
                    // The three placeholders bind by position to lv_ParametersOfWhere[0..2], so
                    // their order must stay brand, designer, sector.
                    string lv_sqlOfWhere = "(m_brand_id = ?) and (m_designer_id = ?) and (m_sector_id = ?)";

                    IDataParameter[] lv_ParametersOfChange = null;
                    // The only changed column is m_rec_state, set to the delete state, so the row
                    // stays in the table after Remove.
                    DataSvc.CreateDBParameters(1, out lv_ParametersOfChange);
                    lv_ParametersOfChange[0].ParameterName = "m_rec_state";
                    lv_ParametersOfChange[0].DbType = System.Data.DbType.Int16;
                    lv_ParametersOfChange[0].Value = CBaseEntity.RecStatusDelete;

                    IDataParameter[] lv_ParametersOfWhere = null;
                    DataSvc.CreateDBParameters(3, out lv_ParametersOfWhere);
                    // The brand key is the manager's m_BrandID, not ADesignerSector.BrandID; only
                    // DesignerID and SectorID come from the entity.
                    lv_ParametersOfWhere[0].Value = m_BrandID;
                    lv_ParametersOfWhere[1].Value = ADesignerSector.DesignerID;
                    lv_ParametersOfWhere[2].Value = ADesignerSector.SectorID;

                    //DbsTrans
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (!AErrorObj.IsOK)
                    {
                        return false;
                    }
                    long lv_ChangedRowCount = DataSvc.Update("T_Designer_Sectors", lv_sqlOfWhere, lv_ParametersOfChange, lv_ParametersOfWhere, ref AErrorObj);
                    // No matching row, for example an unknown SectorID, cancels the transaction
                    // and returns false instead of treating it as already removed.
                    if (lv_ChangedRowCount > 0)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            lv_RetVal = true;
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lv_RetVal = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                        lv_RetVal = false;
                    }
                    //End
                }
            }
            catch (System.Exception E)
            {
                //DbsTrans
                DataSvc.CancelTrans(ref AErrorObj);
                lv_RetVal = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return lv_RetVal;
        }

        /// <summary>
        /// 描述:保存一个设计师模板方案
        /// </summary>
        /// <param name="ADesignerSector">要保存的一个设计师模板方案对象</param>
        /// <param name="AErrorObj">返回的错误对象</param>
        /// <returns>如果保存成功则为true，如果保存是失败则为false</returns>
        public bool Save(CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            bool lv_RetVal = false;
            // Unlike Add and Remove, Save first replaces the caller's error object with the
            // manager's m_ErrorObj, so the object passed in is dropped and the shared one is
            // returned.
            AErrorObj = m_ErrorObj;
            try
            {
                using (IDataAccess da = DataSvc)
                {
                    string lv_sqlOfWhere = "(m_brand_id = ?) and (m_designer_id = ?) and (m_sector_id = ?)";

                    IDataParameter[] lv_ParametersOfChange = null;
                    IDataParameter[] lv_ParametersOfWhere = null;

                    IDataParameter dbParam = null;

                    // Only these ten columns are rewritten; brand, designer, sector ID, IsCustom
                    // and m_rec_state keep their stored values.
                    DataSvc.CreateDBParameters(10, out lv_ParametersOfChange);

                    dbParam = lv_ParametersOfChange[0];
                    dbParam.ParameterName = "m_name";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Name;

                    dbParam = lv_ParametersOfChange[1];
                    dbParam.ParameterName = "m_display_name";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DisplayName;

                    dbParam = lv_ParametersOfChange[2];
                    dbParam.ParameterName = "m_facts";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Facts;

                    dbParam = lv_ParametersOfChange[3];
                    dbParam.ParameterName = "m_sector_searcher_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.SearcherIDBySector;

                    dbParam = lv_ParametersOfChange[4];
                    dbParam.ParameterName = "m_sector_designer_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DesignerIDBySector;

                    dbParam = lv_ParametersOfChange[5];
                    dbParam.ParameterName = "m_description";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Description;

                    dbParam = lv_ParametersOfChange[6];
                    dbParam.ParameterName = "m_remark";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.Remark;

                    dbParam = lv_ParametersOfChange[7];
                    dbParam.ParameterName = "m_default_partdefine_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultPartDefineID;

                    dbParam = lv_ParametersOfChange[8];
                    dbParam.ParameterName = "m_default_template_id";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultTemplateID;

                    dbParam = lv_ParametersOfChange[9];
                    dbParam.ParameterName = "m_default_params";
                    dbParam.DbType = System.Data.DbType.String;
                    dbParam.Value = ADesignerSector.DefaultParams;

                    // The where parameters get values only, with no names or types, and are
                    // matched to the placeholders by position, as in Remove.
                    DataSvc.CreateDBParameters(3, out lv_ParametersOfWhere);
                    lv_ParametersOfWhere[0].Value = m_BrandID;
                    lv_ParametersOfWhere[1].Value = ADesignerSector.DesignerID;
                    lv_ParametersOfWhere[2].Value = ADesignerSector.SectorID;

                    //DbsTrans
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (!AErrorObj.IsOK)
                    {
                        return false;
                    }
                    long lv_ChangedRowCount = DataSvc.Update("T_Designer_Sectors", lv_sqlOfWhere, lv_ParametersOfChange, lv_ParametersOfWhere, ref AErrorObj);
                    // The where clause has no m_rec_state condition, so a row already marked
                    // deleted by Remove still matches and is updated.
                    if (lv_ChangedRowCount > 0)
                    {
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            lv_RetVal = true;
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lv_RetVal = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                        lv_RetVal = false;
                    }
                    //End
                }
            }
            catch (System.Exception E)
            {
                //DbsTrans
                DataSvc.CancelTrans(ref AErrorObj);
                lv_RetVal = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return lv_RetVal;
        }

        /// <summary>
        /// 描述:载入某个设计师拥有的所有方案
        /// </summary>
        /// <param name="AProductDesigner">某个设计师对象</param>
        /// <param name="AErrorObj">返回的错误对象</param>
        /// <returns>返回该设计师拥有的所有模板方案对象，如果载入失败，则返回null</returns>
        public CDesignerSectorDefineEntity[] Load(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            // Stays null unless the data source reports success; on success it gets one entity per
            // row.
            CDesignerSectorDefineEntity[] lv_RetVal = null;
            bool lv_OK = false;
            DataTable lv_Table = null;
            try
            {
                CDesignerSectorDefineEntity lv_TheSector = null;

                #region


                string lv_FilterOfMem;
                // Standard and enterprise application types read from the in-memory store through
                // a text filter; any other type queries the database with bound parameters.
                if ((m_SysConfigRole.AppRole.AppType == EAppType.App_Standard) || (m_SysConfigRole.AppRole.AppType == EAppType.App_Enterprise))
                {
                    // The values are written straight into the filter text, so brand B1 and
                    // designer D7 give "(m_brand_id = 'B1') and (m_designer_id = 'D7')"; this path
                    // uses m_BrandID, while the database path uses AProductDesigner.BrandID.
                    lv_FilterOfMem = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_brand_id", m_BrandID, "m_designer_id", AProductDesigner.DesignerID);
                    //获取设计师方案
                    lv_OK = GetTable("T_Designer_Sectors", lv_FilterOfMem, out lv_Table, ref AErrorObj);
                }
                else
                {
                    using (IDataAccess da = DataSvc)
                    {
                        string lv_filterExpr = "(m_brand_id = ?) and (m_designer_id = ?)";
                        // The filter string is passed by ref, and the query below uses whatever
                        // TransactSQLString leaves in it.
                        CCommonOperation.TransactSQLString(ref lv_filterExpr);
                        IDataParameter[] lv_DBParameters = null;
                        DataSvc.CreateDBParameters(2, out lv_DBParameters);
                        lv_DBParameters[0].Value = AProductDesigner.BrandID;
                        lv_DBParameters[1].Value = AProductDesigner.DesignerID;
                        string lv_SelectColumn = "*";
                        // Success here means the select returned a count above zero, so a designer
                        // with no sector rows takes the failure path and gets null, not an empty
                        // array.
                        lv_OK = DataSvc.Select("T_Designer_Sectors", lv_SelectColumn, lv_filterExpr, out lv_Table, lv_DBParameters, ref AErrorObj) > 0;
                    }
                }

                #endregion

                if (lv_OK)
                {
                    #region


                    DataRow lv_dr = null;
                    // The array length equals the row count, and slot i holds the entity built
                    // from row i, keeping the table's row order.
                    lv_RetVal = new CDesignerSectorDefineEntity[lv_Table.Rows.Count];
                    for (int i = 0; i < lv_Table.Rows.Count; i++)
                    {
                        lv_dr = lv_Table.Rows[i];
                        lv_TheSector = new CDesignerSectorDefineEntity();
                        lv_TheSector.RowToObject(lv_dr);
                        lv_RetVal[i] = lv_TheSector;
                    }

                    #endregion
                }
                else
                {
                    // On failure the method returns null and logs whatever error GetTable or
                    // Select left in AErrorObj.
                    lv_RetVal = null;
                    m_ErrorManager.WriteErrorLog(ref AErrorObj);
                }
            }
            catch (System.Exception E)
            {
                lv_RetVal = null;
                // Unlike the write methods, this passes an empty error key and logs without the
                // m_IsOutputLog argument.
                m_ErrorManager.SetDynamicErrorMsgEntity("", E.Message, E, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
            return lv_RetVal;
        }

        #endregion
        #region IService 成员

        /// <summary>
        /// An explicit interface implementation, so it is reachable only through an IService
        /// reference, and it forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
