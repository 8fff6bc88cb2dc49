/*
 * Exposes the price publishing service to clients. Most public methods borrow m_DataSvc in a using
 * block and delegate to a lazily created CPricePublishManager. They route any exception to
 * ErrorTransact and refill ASysData from EndTransactSystemData in a finally block. The entry
 * points that take a serialized parameter list dispose the manager after use and clear the cached
 * field, so the next call builds a new one. Price grade, component price and primary-key queries
 * run directly through DataSvc rather than the manager and return serialized ExDataTable or
 * ExDataSet bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 货值数据发布控制器类
    /// </summary>
    public class CPricePublishController : CBasePublishController, IPricePublishService
    {
        /// <summary>
        /// Cached manager; created on demand by GetPricePublishManager and reset to null by the
        /// parameter-list methods once they have disposed it.
        /// </summary>
        private CPricePublishManager m_PricePublishManager;

        /// <summary>
        /// 业务对象
        /// </summary>
        protected CPricePublishManager GetPricePublishManager()
        {
            // Created once and then reused: InitService receives the config role and data access
            // held at creation time, so later calls share that manager.
            if (m_PricePublishManager == null)
            {
                m_PricePublishManager = new CPricePublishManager();
                m_PricePublishManager.InitService(m_SysConfigRole, m_DataSvc);
            }

            return m_PricePublishManager;
        }

        /// <summary>
        /// 获取发布数据表清单
        /// </summary>
        public byte[] GetTableList(string ABrandID, ref byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                // The using block disposes m_DataSvc when the call ends, the same object that was
                // handed to the manager in InitService.
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {                        
                        result = l_BPMgr.GetTableList(ABrandID);
                    }
                }                
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                // The finally block runs after success or error, so the caller always gets the
                // system data reply; after an exception result stays null.
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 获取发布数据表清单(代理产品专用)
        /// </summary>
        public byte[] GetTableList(ref byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {                        
                        // The overload without a brand passes an empty brand ID to the manager.
                        result = l_BPMgr.GetTableList("");
                    }
                }                
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 请求下载数据
        /// </summary>
        public byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        // The manager rewrites ARequestData, so the caller receives the updated
                        // request even when result is null.
                        result = l_BPMgr.GetSourceData(ref ARequestData);
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 请求下载数据(代理产品专用)
        /// </summary>
        public byte[] RequestData(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        result = l_BPMgr.GetSourceData(ABrandID, ref ARequestData);
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 更新服务端数据包大小
        /// </summary>
        public Boolean GetUpdateAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData)
        {
            Boolean result = false;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        result = l_BPMgr.GetUpdateAmount(ABrandID, ref AData);
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 更新服务端数据包大小（代理产品专用）
        /// </summary>
        public Boolean GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
        {
            Boolean result = false;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        // ASysData is passed to the manager too, and the finally block then sets
                        // it from EndTransactSystemData.
                        result = l_BPMgr.GetUpdateAmount(ref AData, ref ASysData);
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 请求下载牌价升级值数据
        /// </summary>
        public byte[] RequestPriceGradeData(string ABrandID, ref byte[] ASysData)
        {
            // Unlike the delegating methods, this one has no try/finally and leaves ASysData as
            // passed.
            Byte[] l_Result = null;
            ExDataSet l_DataSet = new ExDataSet();
            String l_Condition = String.Format("{0} = ?", "m_brand_id");
            StringBuilder l_Field = new StringBuilder();
            l_Field.Append("m_brand_id");
            l_Field.Append(",");
            l_Field.Append("m_materialcolor_id");
            l_Field.Append(",");
            l_Field.Append("m_code");
            l_Field.Append(",");
            l_Field.Append("m_name");
            l_Field.Append(",");
            l_Field.Append("m_pricegrade");
            IDataParameter[] l_Params = null;
            // One parameter binds the single placeholder in the brand condition.
            this.DataSvc.CreateDBParameters(1, out l_Params);
            l_Params[0].Value = ABrandID;

            ExDataTable l_Table = null;
            if (this.DataSvc.Select("T_Model_MaterialColor", l_Field.ToString(), l_Condition, out l_Table, l_Params) > 0)
            {
                if (l_DataSet == null)
                {
                    l_DataSet = new ExDataSet();
                }

                // Renamed so the client finds the price grade rows under T_ColorPriceGrade rather
                // than the source table name.
                l_Table.TableName = "T_ColorPriceGrade";
                l_DataSet.Tables.Add(l_Table);
            }

            // With no matching rows the serialized empty data set is returned.
            l_Result = l_DataSet.Vdata;
            return l_Result;
        }

        /// <summary>
        /// 还原零部件牌价
        /// </summary>
        public byte[] RevertComponentPrice(string ABrandID, byte[] AComponentData, ref byte[] ASysData)
        {
            Byte[] l_Result = null;
            // This using block disposes DataSvc when the call ends.
            using (IDataAccess l_DataSvc = this.DataSvc)
            {
                //构造查询字符串
                ExDataTable l_CmpntTable = ExDataTable.SetData(AComponentData);
                // The brand parameter comes first, matching the first placeholder; component IDs
                // follow in row order.
                StringBuilder l_Condition = new StringBuilder(String.Format("({0} = ?)", "m_brand_id"));
                List<IDataParameter> l_Params = new List<IDataParameter>();
                OleDbParameter l_Param = new OleDbParameter();
                l_Param.Value = ABrandID;
                l_Params.Add(l_Param);
                if (l_CmpntTable != null && l_CmpntTable.Rows.Count > 0)
                {
                    int l_CmpntID;
                    // For component IDs 5 and 9 the condition becomes "(m_brand_id = ?)and
                    // (m_component_id = ?or m_component_id = ?)" with parameters brand, 5, 9. With
                    // no component rows only the brand condition is used, which selects every
                    // component price of the brand.
                    l_Condition.Append("and (");
                    for (int i = 0; i < l_CmpntTable.Rows.Count; i++)
                    {
                        DataRow l_Row = l_CmpntTable.Rows[i];
                        l_CmpntID = ExConvert.ToInt32(l_Row["m_component_id"]);
                        if (i > 0)
                        {
                            l_Condition.Append(String.Format("or {0} = ?", "m_component_id"));
                        }
                        else
                        {
                            l_Condition.Append(String.Format("{0} = ?", "m_component_id"));
                        }

                        l_Param = new OleDbParameter();
                        l_Param.Value = l_CmpntID;
                        l_Params.Add(l_Param);
                    }

                    l_Condition.Append(")");
                }

                string l_SyncIDName = "";
                ExDataTable l_TableSchema = null;
                // The schema is read so the selected key column can be chosen by what the price
                // table actually contains.
                DataSvc.GetSpecifyTableSchemaInfo("T_Price_ComponentPrice", out l_TableSchema);
                l_SyncIDName=GetPriceSyncID(l_TableSchema);

                string l_FieldNames;
                // The key column sits second among the twelve selected columns, between the
                // component ID and the ten price grades.
                l_FieldNames = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                               "m_component_id", l_SyncIDName, "m_pricegrade_1","m_pricegrade_2", "m_pricegrade_3", 
                               "m_pricegrade_4", "m_pricegrade_5", "m_pricegrade_6", "m_pricegrade_7", "m_pricegrade_8", 
                               "m_pricegrade_9", "m_pricegrade_10");

                IDataParameter[] l_QryParams = l_Params.ToArray();

                //查询出数据表
                ExDataTable l_Table = null;
                if (DataSvc.Select("T_Price_ComponentPrice", l_FieldNames, l_Condition.ToString(), out l_Table, l_QryParams) > 0)
                {
                    if (l_Table != null)
                    {
                        // Whichever key column was used, the client sees it as m_sync_id; if it
                        // already had that name the rename changes nothing.
                        l_Table.Columns[l_SyncIDName].ColumnName = "m_sync_id";
                        l_Result = l_Table.Vdata;
                    }
                }
            }

            return l_Result;
        }

        /// <summary>
        /// 取合理的主键标识
        /// </summary>
        private string GetPriceSyncID(DataTable ATable)
        {
            String l_SyncIDName = String.Empty;
            // Find relies on the schema table having a primary key on the column name. Without an
            // m_sync_id entry the table's m_rid column is used instead.
            DataRow l_Row = ATable.Rows.Find("m_sync_id");
            if (l_Row != null)
            {
                l_SyncIDName = "m_sync_id";
            }
            else
            {
                l_SyncIDName = "m_rid";
            }

            return l_SyncIDName;
        }

        /// <summary>
        /// 根据参数列表与牌价更新时间节点类型获取数量
        /// </summary>
        public Byte[] GetAmount(Byte[] AParamData,ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        // Disposing the manager and clearing the cached field together mean this
                        // call never leaves a disposed manager behind for the next one.
                        using (l_BPMgr)
                        {
                            m_PricePublishManager = null;
                            IDataParameterList l_ParamList = CDataParameterList.SetData(AParamData);
                            IExDataParameter l_Param = l_ParamList.Find("BrandID");
                            // Without a BrandID parameter nothing is fetched, result stays null
                            // and ARequestData is unchanged.
                            if (l_Param != null)
                            {
                                String l_BrandID = ExConvert.ToString(l_Param.Value);
                                // Returns only a single table, the last request row with a
                                // positive amount; the request with its filled-in amounts comes
                                // back through ARequestData.
                                ExDataTable l_Table = l_BPMgr.GetSourceDataTable(l_BrandID, ref ARequestData);
                                if (l_Table != null)
                                {
                                    result = l_Table.Vdata;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 根据参数列表请求下载数据
        /// </summary>
        public Byte[] RequestData(Byte[] AParamData,ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    CPricePublishManager l_BPMgr = GetPricePublishManager();
                    if (l_BPMgr != null)
                    {
                        using (l_BPMgr)
                        {
                            m_PricePublishManager = null;
                            IDataParameterList l_ParamList = CDataParameterList.SetData(AParamData);
                            IExDataParameter l_Param = l_ParamList.Find("BrandID");
                            if (l_Param != null)
                            {
                                String l_BrandID = ExConvert.ToString(l_Param.Value);
                                // Same flow as GetAmount: the manager fetches data for the brand's
                                // requested rows and returns the last non-empty table as
                                // serialized bytes.
                                ExDataTable l_Table = l_BPMgr.GetSourceDataTable(l_BrandID, ref ARequestData);
                                if (l_Table != null)
                                {
                                    result = l_Table.Vdata;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 根据参数列表请求主键清单: the KeyName values above BeginKey of the requested table's rows
        /// of the brand, at most Amount of them, in ascending order (027 CPagingQueryController).
        /// </summary>
        public Byte[] RequestPrimaryKeyList(Byte[] AParamData, ref Byte[] ARequestData, ref Byte[] ASysData)
        {
            Byte[] result = null;

            try
            {
                using (IDataAccess l_DataSvc = m_DataSvc)
                {
                    IDataParameterList l_ParamList = CDataParameterList.SetData(AParamData);
                    IExDataParameter l_Param = l_ParamList.Find("BrandID");
                    ExDataTable l_Request = ExDataTable.SetData(ARequestData);
                    // Only the first request row is used; its table name decides which table is
                    // queried.
                    if (l_Param != null && l_Request != null && l_Request.Rows.Count > 0)
                    {
                        // A missing KeyName, Amount or BeginKey entry makes Find return null, and
                        // the resulting exception goes to ErrorTransact.
                        String l_KeyName = ExConvert.ToString(l_ParamList.Find("KeyName").Value);
                        // KeyName, Amount and the table name are written into the SQL text, while
                        // BeginKey and the brand are bound as parameters. With Amount 500, KeyName
                        // m_rid and BeginKey 1000 it returns up to 500 m_rid values above 1000 in
                        // ascending order. Passing the largest returned key as the next BeginKey
                        // gives the following page.
                        String l_Sql = String.Format("select top {0} {1} from {2} where ({1} > ?) and (m_brand_id = ?) order by {1} asc",
                            ExConvert.ToInt64(l_ParamList.Find("Amount").Value), l_KeyName, l_Request.Rows[0][TDataRequestTableField.Name]);
                        IDataParameter[] l_Params = null;
                        this.DataSvc.CreateDBParameters(2, out l_Params);
                        l_Params[0].Value = ExConvert.ToInt64(l_ParamList.Find("BeginKey").Value);
                        l_Params[1].Value = ExConvert.ToString(l_Param.Value);
                        ExDataTable l_Table = null;
                        // With no rows found, result stays null rather than an empty serialized
                        // table.
                        if (this.DataSvc.GetDataTable(l_Sql, ref l_Table, l_Params) > 0)
                        {
                            result = l_Table.Vdata;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref m_ErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// The explicit interface member forwards to the base class implementation.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
