/*
 * Serves brand partition parameters stored in T_Brand_Partition_Parameter, exchanging rows as
 * serialized ExDataTable bytes. Each public service method brackets its private database routine
 * between BeginTransactSystemData and EndTransactSystemData, routes exceptions to ErrorTransact,
 * and hands the resulting system data back through ASysData. Adding skips parameters whose brand
 * and name are already stored and returns a mapping from the caller's row IDs to the new
 * identities. Saving updates fields by brand and row ID, removing marks rows deleted through
 * m_rec_state instead of deleting them, and reading returns every row of one brand.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Attributes;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    [ClassInfo(CTempConfigDefine.BrandPartition, CTempConfigDefine.BrandPartition, "品牌自定义参数", "", "", "Albelia.PartPlatform.Common.dll", "Albelia.PartPlatform.Common.DBManager.CBrandPartitionParamDBManager", WebServiceName = "PartServer.dll")]
    public class CBrandPartitionParamDBManager : CBaseDBManager, IBrandPartitionParamService, IService
    {
        /// <summary>
        /// 判断参数是否已经在数据库中存在
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AName">参数名称</param>
        /// <returns></returns>
        private bool IsExists(string ABrandID, string AName)
        {
            bool result = false;

            string selfilterstr = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_name");
            CCommonOperation.TransactSQLString(ref selfilterstr);
            IDataParameter[] selfilterparams = null;
            DataSvc.CreateDBParameters(2, out selfilterparams);
            selfilterparams[0].Value = ABrandID;
            selfilterparams[1].Value = AName;
            // A single computed column, m_count, holding count(1), so the result is one row whose
            // value decides existence.
            string selflagstr = "m_count = count(1)";
            ExDataTable dtbCount = null;
            // When Select reports no rows or returns no table, the parameter is treated as not
            // existing.
            if (DataSvc.Select("T_Brand_Partition_Parameter", selflagstr, selfilterstr, out dtbCount, selfilterparams) > 0 && dtbCount != null)
            {
                result = ExConvert.ToInt32(dtbCount.Rows[0]["m_count"]) > 0;
            }

            return result;
        }

        /// <summary>
        /// 添加数据库
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        private bool AddToDB(ref byte[] AData)
        {
            bool result = false;
            if (AData != null)
            {
                // A row lacking m_brand_id, m_name or m_rid makes the column indexers below throw,
                // and the public Add passes that to ErrorTransact.
                ExDataTable dtbData = ExDataTable.SetData(AData);
                if (dtbData != null && dtbData.Rows.Count > 0)
                {
                    //获取新ID表结构
                    ExDataTable dtbNewIDSchema = GetNewIDSchema("NewIDFieldDefine");

                    IDataParameter[] insertparams = null;
                    IDataParameter param = null;
                    // Six insert parameters are created once and refilled for each row.
                    DataSvc.CreateDBParameters(6, out insertparams);
                    string brandid, name;
                    DataRow newrow;
                    foreach (DataRow row in dtbData.Rows)
                    {
                        brandid = row["m_brand_id"].ToString();
                        name = row["m_name"].ToString();
                        // A row whose brand and name are already stored is skipped without error
                        // and gets no entry in the ID mapping.
                        if (!IsExists(brandid, name))
                        {
                            param = insertparams[0];
                            param.ParameterName = "m_param_id";
                            param.DbType = DbType.Int32;
                            // m_param_id comes from the PartitionParamID sequence; the identity
                            // read back after the insert is a separate value.
                            param.Value = DataSvc.MakeSequence(BrandConfigSequenceDefine.PartitionParamID, "", 6, DBFieldDataType.Int32);
                            param = insertparams[1];
                            SetValue("m_brand_id", DbType.String, row, ref param);
                            param = insertparams[2];
                            SetValue("m_name", DbType.String, row, ref param);
                            param = insertparams[3];
                            SetValue("m_display_name", DbType.String, row, ref param);
                            param = insertparams[4];
                            SetValue("m_default_value", DbType.String, row, ref param);
                            param = insertparams[5];
                            SetValue("m_type", DbType.Int32, row, ref param);

                            // The loop stops at the first failed insert, leaving result false so
                            // AData is cleared below.
                            result = (DataSvc.Insert("T_Brand_Partition_Parameter", insertparams) > 0);
                            if (!result)
                            {
                                break;
                            }

                            newrow = dtbNewIDSchema.NewRow();
                            newrow["m_OldRID"] = row["m_rid"];
                            // The identity is read straight after the insert, so the mapping pairs
                            // the caller's m_rid with the row just written.
                            newrow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, "T_Brand_Partition_Parameter", Identity_Scope.NoScope);
                            dtbNewIDSchema.Rows.Add(newrow);
                            newrow.AcceptChanges();
                        }
                    }

                    // result reflects only rows actually inserted. If both rows of a two-row
                    // payload already exist, result stays false and AData becomes null although
                    // nothing failed.
                    if (result)
                    {
                        AData = dtbNewIDSchema.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 对数据库操作
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool RemoveFromDB(ExDataTable ATable)
        {
            bool result = false;
            bool remove = false;
            string filterstr = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_rid");
            IDataParameter[] removeparams = null;
            IDataParameter param = null;
            IDataParameter[] filterparams = null;
            // One update parameter is enough because removal only sets m_rec_state to HasDeleted;
            // the row stays in the table.
            DataSvc.CreateDBParameters(1, out removeparams);
            DataSvc.CreateDBParameters(2, out filterparams);
            foreach (DataRow row in ATable.Rows)
            {
                param = removeparams[0];
                param.ParameterName = "m_rec_state";
                param.DbType = DbType.Int32;
                param.Value = (int)DataRecordState.HasDeleted;
                filterparams[0].Value = row["m_brand_id"];
                filterparams[1].Value = row["m_rid"];
                // An update count of zero, meaning no row matched the brand and m_rid, ends the
                // loop, and later rows are not marked.
                remove = DataSvc.Update("T_Brand_Partition_Parameter", filterstr, removeparams, filterparams) > 0;
                if (!remove)
                {
                    break;
                }
            }
            // remove starts false, so an empty table returns false; otherwise the result is that
            // of the last attempted update.
            result = remove;

            return result;
        }

        /// <summary>
        /// 保存参数信息
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool SaveToDB(ExDataTable ATable)
        {
            bool result = false;

            bool saved = false;

            string filterstr = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_rid");
            IDataParameter[] updateparams = null;
            IDataParameter param = null;
            IDataParameter[] filterparams = null;
            // Only name, display name, default value and type are written. m_brand_id and m_rid
            // serve as the filter, so Save cannot change them.
            DataSvc.CreateDBParameters(4, out updateparams);
            DataSvc.CreateDBParameters(2, out filterparams);
            foreach (DataRow row in ATable.Rows)
            {
                param = updateparams[0];
                SetValue("m_name", DbType.String, row, ref param);
                param = updateparams[1];
                SetValue("m_display_name", DbType.String, row, ref param);
                param = updateparams[2];
                SetValue("m_default_value", DbType.String, row, ref param);
                param = updateparams[3];
                SetValue("m_type", DbType.Int32, row, ref param);
                filterparams[0].Value = row["m_brand_id"];
                filterparams[1].Value = row["m_rid"];
                // The loop stops at the first row that no stored row matches, and rows after it
                // are not updated.
                saved = DataSvc.Update("T_Brand_Partition_Parameter", filterstr, updateparams, filterparams) > 0;
                if (!saved)
                {
                    break;
                }
            }

            // An empty table leaves saved false; otherwise the result is that of the last
            // attempted update.
            result = saved;

            return result;
        }

        /// <summary>
        /// 功能:从数据库中取得参数名称、显示名称、默认值、类型
        /// 参数:品牌ID
        /// 返回:
        ///      成功返回参数表、失败返回null
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns></returns>
        private byte[] GetParamListFromDB(string ABrandID)
        {
            byte[] result = null;
            string strfilter = string.Format("({0} = ?)", "m_brand_id");
            CCommonOperation.TransactSQLString(ref strfilter);
            IDataParameter[] _params = null;
            DataSvc.CreateDBParameters(1, out _params);
            _params[0].Value = ABrandID;
            string fieldList = "*";
            ExDataTable dtbparamlist = null;

            // A Select that returns no rows leaves result null, so a brand with no parameters and
            // a failed query look the same to the caller.
            if (DataSvc.Select("T_Brand_Partition_Parameter", fieldList, strfilter, out dtbparamlist, _params) > 0)
            {
                if (dtbparamlist != null)
                {
                    dtbparamlist.TableName = "T_Brand_Partition_Parameter";
                    result = dtbparamlist.Vdata;
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }

        #region IBrandPartitionParamService 成员

        /// <summary>
        /// AData is passed by ref: after a run of AddToDB it holds the old-to-new ID mapping, or
        /// null when nothing was inserted. A null AData returns false without touching the
        /// database.
        /// </summary>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool result = false;
            IErrorMsg errObj = GetErrorObj(ref m_ErrorObj);
            // 开始事务
            BeginTransactSystemData(ASysData);
            try
            {
                // Disposes the data-access object once the single operation ends; the finally
                // block then closes the system-data transaction.
                using (DataSvc)
                {
                    if (AData != null)
                    {
                        result = AddToDB(ref AData);
                    }
                }
            }
            catch (Exception e)
            {  //异常错误处理
                ErrorTransact(e, ref errObj);
            }
            finally
            {
                // Runs even after an exception, so ASysData always comes back built from errObj,
                // which ErrorTransact may have filled.
                ASysData = EndTransactSystemData(errObj);
            }

            return result;
        }

        /// <summary>
        /// Updates existing rows from the serialized table; a null AData returns false.
        /// </summary>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool result = false;
            IErrorMsg errObj = GetErrorObj(ref m_ErrorObj);
            // 开始事务
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess dataSvc = DataSvc)
                {
                    ExDataTable dtbData;
                    if (AData != null)
                    {
                        dtbData = ExDataTable.SetData(AData);
                        result = SaveToDB(dtbData);
                    }
                }
            }
            catch (Exception e)
            {  //异常错误处理
                ErrorTransact(e, ref errObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(errObj);
            }

            return result;
        }

        /// <summary>
        ///功能:取得参数名称、显示名称、默认值、类型
        ///参数:品牌ID
        ///返回:
        ///      成功返回参数表、失败返回null
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns></returns>
        public byte[] GetParamList(string ABrandID, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg errObj = GetErrorObj(ref m_ErrorObj);
            // 开始事务
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    // Returns null both when the brand has no parameters and when an exception was
                    // caught.
                    result = GetParamListFromDB(ABrandID);
                }
            }
            catch (Exception e)
            { //异常错误处理
                ErrorTransact(e, ref errObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(errObj);
            }

            return result;
        }

        /// <summary>
        /// Marks the rows named in the serialized table as deleted; a null AData returns false.
        /// </summary>
        public bool Remove(byte[] AData, ref byte[] ASysData)
        {
            bool result = false;
            IErrorMsg errObj = GetErrorObj(ref m_ErrorObj);
            // 开始事务
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess dataSvc = DataSvc)
                {
                    ExDataTable dtbData;
                    if (AData != null)
                    {
                        dtbData = ExDataTable.SetData(AData);
                        //删除数据
                        result = RemoveFromDB(dtbData);
                    }
                }
            }
            catch (Exception e)
            { //异常错误处理
                ErrorTransact(e, ref errObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(errObj);
            }

            return result;
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// Explicit IService implementation that forwards to the inherited Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return Nothing();
        }

        #endregion
    }
}
