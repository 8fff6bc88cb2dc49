/*
 * Stores and reads brand records in the T_BrandInfo table, exchanging them with callers as
 * serialized ExDataTable byte arrays. Each public method runs its work between
 * BeginTransactSystemData and EndTransactSystemData, passes any exception to ErrorTransact instead
 * of throwing, and returns the resulting system data through its ASysData ref parameter. Saving
 * syncs one account's non-custom brands: local rows missing from the incoming set are deleted,
 * then each incoming row is updated or inserted. Each inserted row adds an old-to-new m_rid pair
 * to a mapping table that is returned in AData. Custom brands are read without an account filter,
 * merged into the account queries, and never deleted by the sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;


using Albelia.BizPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Turns service calls on byte arrays into parameterized selects, inserts, updates and deletes
    /// on T_BrandInfo through the inherited DataSvc.
    /// </summary>
    public class CBrandInfoDBManager : CBaseDBManager, ILocalBrandInfoService, ILocalBrandInfoQueryService
    {
        public CBrandInfoDBManager()
        { }

        #region 私有方法

        /// <summary>
        /// 保存品牌
        /// </summary>
        /// <param name="ATable"></param>
        /// <param name="ANewIDTable"></param>
        /// <returns></returns>
        private bool SaveBrandInfoToDB(ExDataTable ATable, out ExDataTable ANewIDTable)
        {
            bool ret = false;
            ANewIDTable = null;

            if (CheckMethodParameters(ATable))
            {
                // The mapping table is created before any row is written, so a save made only of
                // updates still returns a non-null, empty mapping.
                ANewIDTable = GetNewIDSchema("NewIDFieldDefine");

                IDataParameter[] Fields = null;
                // The object DataSvc yields here is disposed in the finally block once the whole
                // sync has run.
                IDataAccess DataAccess = DataSvc;
                try
                {
                    // With zero incoming rows nothing is read or written and ret stays false.
                    if (ATable.Rows.Count > 0)
                    {
                        // The account code comes from the first row only; every later check,
                        // update and delete treats all incoming rows as belonging to that account.
                        string AccountCode = ATable.Rows[0]["m_account_code"].ToString();

                        //获取本地库中的数据以作比较
                        DataTable LoaclBrandTable = QueryBrandInfoByAccountCode(AccountCode);
                        SetPrimaryKey(LoaclBrandTable, "m_brand_id");
                        // The incoming table needs a primary key on m_brand_id because TrimData
                        // looks its rows up with Rows.Find.
                        SetPrimaryKey(ATable, "m_brand_id");

                        //清楚多余的数据
                        TrimData(AccountCode, LoaclBrandTable, ref ATable);

                        // Upsert loop: each row is updated in place when its brand already exists
                        // for the account, otherwise inserted.
                        foreach (DataRow Row in ATable.Rows)
                        {
                            string BrandID = Row["m_brand_id"].ToString();

                            // Existence is checked with a count query per row rather than against
                            // LoaclBrandTable, which also holds custom rows of other accounts.
                            if (IsExistsBrandInfo(AccountCode, BrandID))
                            {
                                ret = UpdateBrandInfo(AccountCode, BrandID, Row);
                            }
                            else
                            {
                                Fields = DataSvc.GetInsertFields("T_BrandInfo", Row);
                                if (Fields != null && Fields.Length > 0)
                                {
                                    ret = InsertBrandInfo(Row, Fields, ref ANewIDTable);
                                }
                                else
                                {
                                    ret = false;
                                }
                            }

                            // The first failed update or insert ends the loop; rows already
                            // written stay written, and false is returned.
                            if (!ret)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    if (DataAccess != null)
                    {
                        ((IDisposable)DataAccess).Dispose();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 清楚多余的品牌信息
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <param name="ALocalTable"></param>
        /// <param name="ABrandTable"></param>
        private void TrimData(string AccountCode, DataTable ALocalTable, ref ExDataTable ABrandTable)
        {
            // Example: local rows A (not custom), B (custom) and C (not custom), with incoming
            // rows holding only A, delete C and keep both A and B.
            if (CCommonOperation.CheckMethodParameters(ALocalTable, ABrandTable))
            {
                foreach (DataRow Row in ALocalTable.Rows)
                {
                    string BrandID = Row["m_brand_id"].ToString();
                    bool IsCustom = ExConvert.ToBoolean(Row["m_is_custom"]);

                    // Find matches on the primary key set on m_brand_id, so a row counts as kept
                    // whenever the incoming table has the same brand ID.
                    DataRow NewRow = ABrandTable.Rows.Find(BrandID);
                    //NewRow为空（新数据不含有，而且m_is_custom为假）
                    if (NewRow == null && !IsCustom)
                    {
                        //说明这条记录已经被删除了。
                        DeleteBrandInfoByID(AccountCode, BrandID);
                    }
                }
            }
        }

        /// <summary>
        /// 创建外购件帐用的自定义品牌
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool CreatePrivateBrandInfoToDB(ExDataTable ATable, out ExDataTable ANewIDTable)
        {
            bool ret = false;

            ANewIDTable = null;

            if (CheckMethodParameters(ATable))
            {
                // m_is_update is dropped so it is not among the fields built for the insert.
                if (ATable.Columns.Contains("m_is_update"))
                {
                    ATable.Columns.Remove("m_is_update");
                }


                ANewIDTable = GetNewIDSchema("NewIDFieldDefine");

                IDataParameter[] Fields = null;
                IDataAccess DataAccess = DataSvc;
                try
                {
                    // Only the first row is inserted; any further rows in the table are ignored.
                    DataRow Row = ATable.Rows[0];
                    // m_rid is left out so the database assigns it; InsertBrandInfo then reads the
                    // assigned identity back.
                    Fields = ATable.GetInsertField(Row, "m_rid");  //省略掉m_rid
                    if (Fields != null && Fields.Length > 0)
                    {
                        ret = InsertBrandInfo(Row, Fields, ref ANewIDTable);
                    }
                    else
                    {
                        ret = false;
                    }
                }
                finally
                {
                    if (DataAccess != null)
                    {
                        ((IDisposable)DataAccess).Dispose();
                    }
                }
            }

            return ret;
        }

        #region 更新数据库相关



        /// <summary>
        /// 根据帐套删除品牌资料表
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <returns></returns>
        private bool DeleteBrandInfo(string AccountCode)
        {
            bool ret = false;

            // Matches every brand row of the account, custom ones included; true means at least
            // one row was deleted.
            string Filter = string.Format("({0} = ?)",
                "m_account_code");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(1, out Params);

            Params[0].Value = AccountCode;

            ret = DataSvc.Delete("T_BrandInfo", Filter, Params) > 0; ;

            return ret;
        }

        /// <summary>
        /// 根据品牌ID和帐套Code删除品牌资料
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool DeleteBrandInfoByID(string AccountCode, string ABrandID)
        {
            bool ret = false;

            string Filter = string.Format("({0} = ?) and ({1} = ?)",
                "m_account_code", "m_brand_id");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(2, out Params);

            Params[0].Value = AccountCode;
            Params[1].Value = ABrandID;

            // Returns false when no row matched the account and brand pair.
            ret = DataSvc.Delete("T_BrandInfo", Filter, Params) > 0;

            return ret;
        }


        /// <summary>
        /// 检查帐套是否存在品牌资料
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool IsExistsBrandInfo(string AccountCode, string ABrandID)
        {
            bool ret = false;

            string Filter = string.Format("({0} = ?) and ({1} = ?)",
                "m_account_code", "m_brand_id");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(2, out Params);

            Params[0].Value = AccountCode;
            Params[1].Value = ABrandID;

            DataTable ResultTable = null;

            // Asks for a count rather than the rows; false if the select gives no result row or
            // the count is zero.
            if (DataSvc.Select("T_BrandInfo", "count(1) as m_count", Filter, out ResultTable, Params) > 0)
            {
                if ((ResultTable != null) && (ResultTable.Rows.Count > 0))
                {
                    ret = ExConvert.ToInt32(ResultTable.Rows[0]["m_count"]) > 0;
                }
            }

            return ret;
        }

        /// <summary>
        /// 更新品牌数据
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ARow"></param>
        /// <returns></returns>
        private bool UpdateBrandInfo(string AccountCode, string ABrandID, DataRow ARow)
        {
            bool ret = false;

            IDataParameter[] Param = null;
            #region 设置字段
            IDataParameter TmpField = null;

            // These five parameters are the only columns written; m_account_code, m_brand_id and
            // m_rid keep their stored values.
            DataSvc.CreateDBParameters(5, out Param);

            TmpField = Param[0];
            SetValue("m_brand_name", DbType.String, ARow, ref TmpField);

            TmpField = Param[1];
            SetValue("m_is_owner", DbType.Boolean, ARow, ref TmpField);

            TmpField = Param[2];
            SetValue("m_is_custom", DbType.Boolean, ARow, ref TmpField);

            TmpField = Param[3];
            SetValue("m_is_calculatebylocal", DbType.Boolean, ARow, ref TmpField);

            TmpField = Param[4];
            SetValue("m_display_detail", DbType.Boolean, ARow, ref TmpField);
            #endregion

            string Filter = string.Format("({0} = ?) and ({1} = ?)",
                "m_account_code", "m_brand_id");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(2, out Params);
            Params[0].Value = AccountCode;
            Params[1].Value = ABrandID;

            // A zero affected-row count yields false, which ends the save loop in
            // SaveBrandInfoToDB.
            ret = DataSvc.Update("T_BrandInfo", Filter, Param, Params) > 0;

            return ret;
        }

        /// <summary>
        /// 插入品牌信息
        /// </summary>
        /// <param name="ARow"></param>
        /// <param name="AFields"></param>
        /// <param name="ANewIDTable"></param>
        /// <returns></returns>
        private bool InsertBrandInfo(DataRow ARow, IDataParameter[] AFields, ref ExDataTable ANewIDTable)
        {
            bool ret = false;
            ret = DataSvc.Insert("T_BrandInfo", AFields) > 0;

            if (ret)
            {
                DataRow NewRow = ANewIDTable.NewRow();
                // The incoming m_rid becomes m_OldRID so the caller can pair its own row ID with
                // the stored one, even when m_rid was left out of the insert.
                NewRow["m_OldRID"] = ARow["m_rid"];
                // The identity is read for the current session right after the insert, so it is
                // the value just generated for this row.
                NewRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.data_part, "T_BrandInfo", Identity_Scope.Session_Current);
                ANewIDTable.Rows.Add(NewRow);
                // AcceptChanges marks the mapping row Unchanged instead of Added.
                NewRow.AcceptChanges();
            }

            return ret;
        }

        #endregion 更新数据库相关

        #region 查询数据库相关

        /// <summary>
        /// 从数据库加载数据
        /// </summary>
        /// <returns></returns>
        private byte[] LoadFormDB()
        {
            byte[] result = null;
            //返回所有记录
            string Filter = " ";
            IDataParameter[] Params = null;
            ExDataTable ResultTable = null;
            if (DataSvc.Select("T_BrandInfo", "*", Filter, out ResultTable, Params) > 0)
            {
                // An empty result is returned as null, not as an empty table.
                if ((ResultTable != null) && (ResultTable.Rows.Count > 0))
                {
                    result = ResultTable.Vdata;
                }
            }

            return result;
        }


        /// <summary>
        /// 根据AccountCode查询相应帐套下的所有全局品牌信息
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <returns></returns>
        private byte[] QueryBrandInfoFormDB(string AccountCode)
        {
            byte[] result = null;
            string Filter = string.Format("({0} = ?) and ({1} = ?)",
                "m_account_code", "m_is_custom");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(2, out Params);

            Params[0].Value = AccountCode;
            // m_is_custom = 0 picks the account's non-custom rows; rows with a null m_is_custom
            // are not matched here, unlike in QueryBrandInfoByAccountCode.
            Params[1].Value = 0;

            ExDataTable SysTable = null;

            if (DataSvc.Select("T_BrandInfo", "*", Filter, out SysTable, Params) > 0)
            {
                // Custom brands of all accounts are merged in, but only when the first select
                // returned a positive count; otherwise the result stays null even if custom brands
                // exist.
                ExDataTable LocalTable = QueryPrivateBrandInfoFormDB();

                if (SysTable != null)
                {
                    if (LocalTable != null)
                    {
                        SysTable.Merge(LocalTable);
                    }
                    result = SysTable.Vdata;
                }
                else
                {
                    //弱小的判断但是防止程序出错
                    if (LocalTable != null)
                    {
                        result = LocalTable.Vdata;
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// 根据AccountCode查询所有的品牌信息
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <returns></returns>
        private DataTable QueryBrandInfoByAccountCode(string AccountCode)
        {
            DataTable result = null;
            // Unlike QueryBrandInfoFormDB, this filter also treats a null m_is_custom as
            // non-custom, so such rows are compared and can be deleted during a save.
            string Filter = string.Format("({0} = ?) and (({1} is null) or ({2} = 0))",
                "m_account_code", "m_is_custom", "m_is_custom");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(1, out Params);

            Params[0].Value = AccountCode;

            ExDataTable SysTable = null;

            if (DataSvc.Select("T_BrandInfo", "*", Filter, out SysTable, Params) > 0)
            {
                // The returned table holds the account's non-custom rows plus the custom rows of
                // all accounts; TrimData skips the custom ones.
                ExDataTable LocalTable = QueryPrivateBrandInfoFormDB();

                if (SysTable != null)
                {
                    if (LocalTable != null)
                    {
                        SysTable.Merge(LocalTable);
                    }
                    result = SysTable;
                }
                else
                {
                    //弱小的判断但是防止程序出错
                    if (LocalTable != null)
                    {
                        result = LocalTable;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询帐套下的自有品牌
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <returns></returns>
        private byte[] QueryOwnerBrandInfoFormDB(string AccountCode)
        {
            byte[] result = null;
            string Filter = string.Format("({0} = ?) and ({1} = ?)",
                "m_account_code", "m_is_owner");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(2, out Params);

            Params[0].Value = AccountCode;
            // Only rows flagged as owner brands (m_is_owner = 1) for the account are returned, or
            // null when none match.
            Params[1].Value = 1;

            ExDataTable ResultTable = null;

            if (DataSvc.Select("T_BrandInfo", "*", Filter, out ResultTable, Params) > 0)
            {
                if ((ResultTable != null) && (ResultTable.Rows.Count > 0))
                {
                    result = ResultTable.Vdata;
                }
            }

            return result;
        }

        /// <summary>
        /// 查询私有品牌信息
        /// </summary>
        /// <returns></returns>
        private ExDataTable QueryPrivateBrandInfoFormDB()
        {
            string Filter = string.Format("({0} = ?)",
                "m_is_custom");

            IDataParameter[] Params = null;
            DataSvc.CreateDBParameters(1, out Params);

            // The custom flag is bound as a boolean on the data_local database and as the integer
            // 1 on any other database.
            if (DataSvc.CurrDataBase == EDatabaseName.data_local)
            {
                Params[0].Value = true;
            }
            else
            {
                Params[0].Value = 1;
            }

            ExDataTable Result = null;
            // The select's return value is ignored; callers must handle a null or empty Result.
            DataSvc.Select("T_BrandInfo", "*", Filter, out Result, Params);
            return Result;
        }
        #endregion 查询数据库相关

        #endregion 私有方法

        #region ILocalBrandInfoService Members

        public bool SaveBrandInfo(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;

            // ErrorObj collects any exception so that EndTransactSystemData can encode it into the
            // returned system data.
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                // AData holds a serialized ExDataTable of brand rows, all for the account named in
                // its first row.
                ExDataTable Data = ExDataTable.SetData(AData);
                // When the data fails the check, nothing is written and the call still reports
                // success.
                if (CheckMethodParameters(Data))
                {
                    ExDataTable NewIDTable = null;
                    ret = SaveBrandInfoToDB(Data, out NewIDTable);

                    if (ret && (NewIDTable != null))
                    {
                        // On success the caller's AData is replaced by the old-to-new m_rid
                        // mapping; on failure it becomes null.
                        AData = NewIDTable.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are recorded instead of rethrown; ret keeps the value it had before
                // the throw.
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                // ASysData is rebuilt in finally, so error details reach the caller on every path.
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return ret;
        }

        public bool CreatePrivateBrandInfo(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable Data = ExDataTable.SetData(AData);
                // As in SaveBrandInfo, data that fails the check returns true without inserting
                // anything.
                if (CheckMethodParameters(Data))
                {
                    ExDataTable NewIDTable = null;
                    ret = CreatePrivateBrandInfoToDB(Data, out NewIDTable);

                    if (ret && (NewIDTable != null))
                    {
                        // AData returns a mapping table with at most one row, since only the first
                        // incoming row is inserted.
                        AData = NewIDTable.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return ret;
        }

        /// <summary>
        /// 从数据库加载品牌信息
        /// </summary>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes DataSvc as soon as the query finishes, even if it
                // throws.
                using (DataSvc)
                {
                    result = LoadFormDB();
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return result;
        }

        #endregion

        #region ILocalBrandInfoQueryService Members

        public byte[] QueryBrandInfo(string AccountCode, ref byte[] ASysData)
        {
            byte[] result = null;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    // The result is null when the account has no non-custom brand rows.
                    result = QueryBrandInfoFormDB(AccountCode);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return result;
        }

        public byte[] QueryOwnerBrandInfo(string AccountCode, ref byte[] ASysData)
        {
            byte[] result = null;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    result = QueryOwnerBrandInfoFormDB(AccountCode);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return result;
        }

        public byte[] QueryPrivateBrandInfo(ref byte[] ASysData)
        {
            byte[] result = null;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable ResultTable;
                using (DataSvc)
                {
                    ResultTable = QueryPrivateBrandInfoFormDB();
                    // A null table from the query leaves result null; an empty table is still
                    // serialized and returned.
                    if (ResultTable != null)
                    {
                        result = ResultTable.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return result;
        }

        #endregion
        #region IService Members


        /// <summary>
        /// Explicit implementation of IService.Nothing that only forwards to the base class method.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
