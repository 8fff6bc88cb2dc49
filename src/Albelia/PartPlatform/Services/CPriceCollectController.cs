/*
 * Serves price-collection publishing requests. Each public call borrows a lazily created
 * CPriceCollectPublishManager, forwards its brand or request arguments, and returns the manager's
 * serialized result. Failures are caught and passed to ErrorTransact, which records them in
 * m_ErrorObj, and the finally block turns that state into the ASysData bytes. A caller therefore
 * reads a null or false result together with error information from ASysData.
 * RequestPriceGradeData and RevertComponentPrice instead run SQL directly through DataSvc, outside
 * this try/finally pattern, and leave ASysData untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace Albelia.PartPlatform.Services
{
    using quaveTia.Common;
    using quaveTia.Common.Data;

    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.Interfaces;

    public class CPriceCollectController : CBasePublishController, IPriceCollectService
    {
        /// <summary>
        /// Created on first use by GetPricePublishManager and then reused by every later call on
        /// this controller.
        /// </summary>
        private CPriceCollectPublishManager m_PricePublishManager;

        #region 获取远程分区数据发布管理器

        /// <summary>
        /// 获取远程分区数据发布管理器
        /// </summary>
        /// <returns>返回远程分区数据发布管理器</returns>
        protected CPriceCollectPublishManager GetPricePublishManager()
        {
            // The manager is initialised with the controller's configuration role and data
            // service, so it works on the same m_DataSvc object that the public methods wrap in
            // using blocks.
            if (this.m_PricePublishManager == null)
            {
                this.m_PricePublishManager = new CPriceCollectPublishManager();
                this.m_PricePublishManager.InitService(this.m_SysConfigRole, this.m_DataSvc);
            }
            return this.m_PricePublishManager;
        }

        #endregion

        #region 获取表列表

        /// <summary>
        /// 获取本地数据库中存在的所有数据表清单(IBasePublishService)
        /// </summary>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] GetTableList(String ABrandID, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            try
            {
                // The using block disposes the object held in m_DataSvc when the call leaves the
                // block, whether the manager call returned or threw.
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        RetVal = PublishManager.GetTableList(ABrandID);
                    }
                }
            }
            catch (Exception E)
            {
                // On any exception RetVal keeps its initial null, and the error is recorded in
                // m_ErrorObj for the finally block.
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                // Runs on success and failure alike, overwriting whatever the caller passed in
                // ASysData with the packed error state.
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return RetVal;
        }

        /// <summary>
        /// 获取本地数据库中存在的所有数据表清单(IBasePublishService)
        /// </summary>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] GetTableList(ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        // Same path as the brand overload, but with String.Empty as the brand id.
                        RetVal = PublishManager.GetTableList(String.Empty);
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }

        #endregion

        #region 请求数据集(IBasePublishService)

        /// <summary>
        /// 请求数据集(IBasePublishService)
        /// </summary>
        /// <param name="ARequestData">请求信息</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestData(
            ref Byte[] ARequestData,
            ref Byte[] ASysData
            )
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        // ARequestData is passed by ref, so any change the manager makes to it
                        // reaches the caller.
                        RetVal = PublishManager.GetSourceData(ref ARequestData);
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return RetVal;
        }

        /// <summary>
        /// 请求数据集
        /// </summary>
        /// <param name="ARequestData">请求信息</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回Byte数组（DataSet的Vdata属性结果）</returns>
        public Byte[] RequestData(
            String ABrandID,
            ref Byte[] ARequestData,
            ref Byte[] ASysData
            )
        {
            Byte[] RetVal = null;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        // Brand-scoped variant of the request above; the brand id is handed
                        // straight to the manager without checks.
                        RetVal = PublishManager.GetSourceData(ABrandID, ref ARequestData);
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return RetVal;
        }

        #endregion

        #region 获取订阅端需要更新数据的结果集

        /// <summary>
        /// 获取订阅端需要更新的数据结果集(IBasePublishService)
        /// </summary>
        /// <param name="AData">返回的结果集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>True:存在需要更新到订阅端的数据，False:不存在需要更新到订阅端的数据</returns>
        public Boolean GetUpdateAmount(String ABrandID, ref Byte[] AData, ref Byte[] ASysData)
        {
            Boolean RetVal = false;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        // The boolean says whether the subscriber has data to update; on exception
                        // it stays false.
                        RetVal = PublishManager.GetUpdateAmount(ABrandID, ref AData);
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }

            return RetVal;
        }

        /// <summary>
        /// 获取订阅端需要更新的数据结果集(IBasePublishService)
        /// </summary>
        /// <param name="AData">返回的结果集</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>True:存在需要更新到订阅端的数据，False:不存在需要更新到订阅端的数据</returns>
        public Boolean GetUpdateAmount(ref Byte[] AData, ref Byte[] ASysData)
        {
            Boolean RetVal = false;
            try
            {
                using (IDataAccess DataSvc = this.m_DataSvc)
                {
                    CPriceCollectPublishManager PublishManager = this.GetPricePublishManager();
                    if (PublishManager != null)
                    {
                        // ASysData is also given to the manager, but the finally block below
                        // replaces its value afterwards, so only the EndTransactSystemData result
                        // reaches the caller.
                        RetVal = PublishManager.GetUpdateAmount(ref AData,ref ASysData);
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref this.m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(this.m_ErrorObj);
            }
            return RetVal;
        }

        #endregion

        #region 请求价格进制级别的所有颜色

        /// <summary>
        /// 请求价格进制级别的所有颜色
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回颜色的价格级别结果集(DataSet的Vdata属性)</returns>
        public Byte[] RequestPriceGradeData(String ABrandID, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;
            ExDataSet DataSet = new ExDataSet();

            // Filters colour rows by brand using one positional ? placeholder, filled from
            // Parameters[0] below.
            String WhereClause = String.Format("{0} = ?", "m_brand_id");
            StringBuilder Builder = new StringBuilder();
            Builder.Append("m_brand_id");
            Builder.Append(",");
            Builder.Append("m_materialcolor_id");
            Builder.Append(",");
            Builder.Append("m_code");
            Builder.Append(",");
            Builder.Append("m_name");
            Builder.Append(",");
            Builder.Append("m_pricegrade");

            IDataParameter[] Parameters = null;
            // CreateDBParameters allocates exactly one parameter to match the single placeholder,
            // and the brand id is bound to it.
            this.DataSvc.CreateDBParameters(1, out Parameters);
            Parameters[0].Value = ABrandID;

            ExDataTable Table = null;
            // The table is added only when the query returns at least one row. With zero rows the
            // empty DataSet is still serialized, so callers get a DataSet with no tables rather
            // than null.
            if (this.DataSvc.Select("T_Model_MaterialColor", Builder.ToString(), WhereClause, out Table, Parameters) > 0)
            {
                if (DataSet == null)
                {
                    DataSet = new ExDataSet();
                }
                // Renamed so that the receiving side finds the result under T_ColorPriceGrade
                // instead of T_Model_MaterialColor.
                Table.TableName = "T_ColorPriceGrade";
                DataSet.Tables.Add(Table);
            }
            // There is no try/catch here: a database error propagates to the caller, and ASysData
            // is left unchanged.
            RetVal = DataSet.Vdata;

            return RetVal;
        }

        #endregion

        #region 请求零部件价格信息

        /// <summary>
        /// 请求零部件价格信息
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AComponentData">零部件ID结果集(DataSet的Vdata属性)</param>
        /// <param name="ASysData">系统可变参数</param>
        /// <returns>返回零部价格信息的结果集(DataSet的Vdata属性)</returns>
        public Byte[] RevertComponentPrice(String ABrandID, Byte[] AComponentData, ref Byte[] ASysData)
        {
            Byte[] RetVal = null;

            using (IDataAccess DataSvc = this.DataSvc)
            {
                // AComponentData is a serialized table whose m_component_id column lists the
                // components to price.
                ExDataTable DataTable = ExDataTable.SetData(AComponentData);

                // The WHERE clause uses positional ? placeholders, so DataParameltList must follow
                // placeholder order: brand id first, then one entry per component row.
                StringBuilder Builder = new StringBuilder(String.Format("({0} = ?)", "m_brand_id"));
                // Where子句
                List<IDataParameter> DataParameltList = new List<IDataParameter>();
                IDataParameter Parameter = new System.Data.OleDb.OleDbParameter();
                Parameter.Value = ABrandID;
                DataParameltList.Add(Parameter);
                // With no component rows the filter is brand only, and every component price of
                // the brand is returned.
                if (DataTable != null && DataTable.Rows.Count > 0)
                {
                    Builder.Append("and (");
                    for (int i = 0; i < DataTable.Rows.Count; i++)
                    {
                        DataRow Row = DataTable.Rows[i];
                        // Each id goes through ExConvert.ToInt32 before binding, so the parameter
                        // carries an Int32 rather than the raw cell value.
                        Int32 ComponentID = ExConvert.ToInt32(Row["m_component_id"]);

                        // Only the first id gets no "or" prefix. For example, rows with ids 5 and
                        // 9 give three parameters (brand, 5, 9) and the condition brand and (id 5
                        // or id 9).
                        if (i > 0)
                        {
                            Builder.Append(String.Format("or {0} = ?", "m_component_id"));
                        }
                        else
                        {
                            Builder.Append(String.Format("{0} = ?", "m_component_id"));
                        }
                        Parameter = new System.Data.OleDb.OleDbParameter();
                        Parameter.Value = ComponentID;
                        DataParameltList.Add(Parameter);
                    }
                    Builder.Append(")");
                }

                ExDataTable Schema = null;
                // The schema lookup decides which column acts as the sync key: m_sync_id if the
                // table has it, otherwise m_rid.
                this.DataSvc.GetSpecifyTableSchemaInfo("T_Price_ComponentPrice", out Schema);
                String SyncID = this.GetPriceSyncID(Schema);

                // 投影列
                String FieldList = String.Format(
                    "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "m_component_id",
                    SyncID,
                    "m_pricegrade_1",
                    "m_pricegrade_2",
                    "m_pricegrade_3",
                    "m_pricegrade_4",
                    "m_pricegrade_5",
                    "m_pricegrade_6",
                    "m_pricegrade_7",
                    "m_pricegrade_8",
                    "m_pricegrade_9",
                    "m_pricegrade_10"
                    );
                // Twelve columns are projected: the component id, the chosen sync key and the ten
                // price grades m_pricegrade_1 to m_pricegrade_10. The parameter array keeps list
                // order, matching the placeholders.
                IDataParameter[] Parameters = DataParameltList.ToArray();
                ExDataTable RequestTable = null;
                // Returns null when no rows match or no table is produced. Like
                // RequestPriceGradeData there is no try/finally, so exceptions reach the caller.
                if (this.DataSvc.Select("T_Price_ComponentPrice", FieldList, Builder.ToString(), out RequestTable, Parameters) > 0 && RequestTable != null)
                {
                    // Renaming the selected key column gives the caller one column name,
                    // m_sync_id, whichever key GetPriceSyncID picked; when the key already is
                    // m_sync_id the rename changes nothing.
                    RequestTable.Columns[SyncID].ColumnName = "m_sync_id";
                    RetVal = RequestTable.Vdata;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// 获取数据同步唯一标识
        /// </summary>
        /// <param name="ATable">数据表结构</param>
        /// <returns>返回数据同步唯一标识</returns>
        private String GetPriceSyncID(DataTable ATable)
        {
            String RetVal = String.Empty;
            // Schema rows are looked up by field name through DataRowCollection.Find, which needs
            // the schema table to have a primary key; without one Find throws.
            DataRow Row = ATable.Rows.Find("m_sync_id");
            if (Row != null)
            {
                RetVal = "m_sync_id";
            }
            else
            {
                // Any schema lacking m_sync_id yields m_rid, and m_rid itself is not checked
                // against the schema.
                RetVal = "m_rid";
            }
            return RetVal;
        }

        #endregion
    }
}
