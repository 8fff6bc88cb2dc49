/*
 * Accepts factory-price subscription calls and hands most of them to a single
 * CFactoryPriceSubscribeManager, created on first use with this controller's m_SysConfigRole and
 * m_DataSvc. Payloads travel as byte arrays, unpacked with ExDataSet, ExDataTable or
 * CDataParameterList before use. The brand-specific ExecCommit also reads a T_ColorPriceGrade
 * table from its payload and writes each price grade onto the matching T_Model_MaterialColor row.
 * The overloads that take AParamData only forward to the brandless forms.
 */
using System;
using System.Data;

using quaveTia.Common.Data;
using quaveTia.Common;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;



namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 用于订阅的总控制台程序。
    /// </summary>
    public class CFactoryPriceSubscribeController : CBaseSubscribeController,
        IFactoryPriceDataSubscribeService,
        IRemotePartitionSubscribeService, IPartitionSubscribeServiceV2, IService 
    {
        /// <summary>
        /// Every member reaches the manager only through GetSubscribeManager, which builds it on
        /// first use.
        /// </summary>
        CFactoryPriceSubscribeManager m_SubscribeManager = null;

        public CFactoryPriceSubscribeController():base()
        {
        }
        /// <summary>
        /// Lazy creation: InitService runs once, when the manager is first built, with the
        /// controller's config role and data service at that moment. Later calls return the same
        /// instance.
        /// </summary>
        public CFactoryPriceSubscribeManager GetSubscribeManager()
        {
            if (m_SubscribeManager == null)
            {
                m_SubscribeManager = new CFactoryPriceSubscribeManager();
                m_SubscribeManager.InitService(m_SysConfigRole, m_DataSvc);
            }

            return m_SubscribeManager;
        }
        /// <summary>
        /// For each row, sets m_pricegrade on the material-color row whose brand and ID match. The
        /// filter formats to "(m_brand_id = ?) and (m_materialcolor_id = ?)", with pOldValues
        /// filling the markers in that order. The Update result is not checked and no transaction
        /// is opened here, so a row with no match simply changes nothing.
        /// </summary>
        private void SaveColorPriceGrade(ExDataTable ATable)
        {
            foreach (DataRow row in ATable.Rows)
            {
                string brandID = row["m_brand_id"].ToString();
                string materialcolor_id = row["m_materialcolor_id"].ToString();
                string filter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id");
                IDataParameter[] pOldValues = null;
                IDataParameter paramItem = null;
                IDataParameter[] pNewValues = null;
                
                DataSvc.CreateDBParameters(1, out pNewValues);

                paramItem = pNewValues[0];
                paramItem.ParameterName = "m_pricegrade";
                paramItem.DbType = DbType.Int32;
                paramItem.Value = ExConvert.ToInt32(row["m_pricegrade"]);

                DataSvc.CreateDBParameters(2, out pOldValues);
                pOldValues[0].Value = brandID;
                pOldValues[1].Value = materialcolor_id;
                if (pNewValues != null)
                {
                    DataSvc.Update("T_Model_MaterialColor", filter, pNewValues, pOldValues);
                }
            }
        }

        /// <summary>
        /// Nothing is written unless the unpacked payload contains a table named T_ColorPriceGrade.
        /// </summary>
        private void SaveColorPriceGrade(byte[] AData)
        {
            ExDataSet dataSet = ExDataSet.SetData(AData);
            if (dataSet.Tables.Contains("T_ColorPriceGrade"))
            {
                ExDataTable exDataTable = (ExDataTable)dataSet.Tables["T_ColorPriceGrade"];
               SaveColorPriceGrade(exDataTable);
            }
        }

        #region IPartitionDataSubscribeService 成员

        /// <summary>
        /// 发布配件和配套件数据。
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // The brandless commit only updates local data through the manager; no price grades
            // are saved on this path.
            CFactoryPriceSubscribeManager manager = GetSubscribeManager();
            if (manager != null)
            {
                manager.UpdateLocalData(AData, ref ARequestTableData);
            }
        }

        public void ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // Order matters: UpdateData processes the payload first, and the price grades from the
            // same AData are applied afterwards.
            UpdateData(ABrandID, AData, ref ARequestTableData);
            SaveColorPriceGrade(AData);
        }

        /// <summary>
        /// 取得发布的数据表最后更新时间。
        /// </summary>
        /// <param name="ARequestTableData"></param>
        public void GetPublishTableLastTime(string ABrandID,ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            GetLocalTableLastTime(ABrandID, ref ARequestTableData);
        }

        public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            GetLocalTableLastTime(ref ARequestTableData);
        }

        /// <summary>
        /// 取得本地数据表最大的行版本。
        /// </summary>
        /// <param name="ARequestTableData"></param>
        public override void GetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            // The ref buffer is wrapped in an object array for CheckMethodParameters; the manager
            // is called only when that check passes.
            object[] parameters = new object[] { 
            ARequestTableData
            };

            if (CCommonOperation.CheckMethodParameters(parameters))
            {
                CFactoryPriceSubscribeManager manager = GetSubscribeManager();
                if (manager != null)
                {
                    manager.GetLocalTableLastTime(ref ARequestTableData);
                }
            }
        }

        public void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            ExDataTable dataTable = new ExDataTable();
            dataTable.Vdata = ARequestTableData;
            // Only a request carrying a SchemaInfo property is processed. That property unpacks
            // into a dataset, and each of its tables is passed to CheckTableSchemaBySync, with
            // errors going to m_ErrorObj.
            if (dataTable.FindProperty("SchemaInfo"))
            {
                ExDataSet dataSet = ExDataSet.SetData(dataTable.GetDataPropertyValue("SchemaInfo"));
                foreach (ExDataTable item in dataSet.Tables)
                {
                    DataSvc.CheckTableSchemaBySync(item, ref m_ErrorObj);
                }
            }
        }

        #endregion

        #region IRemotePartitionSubscribeService 成员

        public void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            LogManagerHelper log = new LogManagerHelper();

            // The parsed list serves only as a gate: when parsing yields a non-null list, the
            // brandless ExecCommit runs, and the list itself is not passed on.
            IDataParameterList paramList = CDataParameterList.SetData(AParamData);
            if (paramList != null)
            {
                ExecCommit(AData, ref ARequestTableData, ref ASysData);
            }
        }

        public void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // AParamData is not read; the call goes straight to the brandless version lookup.
            GetLocalTableLastTime(ref ARequestTableData);
        }

        #endregion

        #region IPartitionSubscribeServiceV2 成员

         
        /// <summary>
        /// 取得服务器当前的品牌版本信息表。
        /// </summary>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        public void GetBrandVersion(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
        {
           CFactoryPriceSubscribeManager manager = GetSubscribeManager();
            if (manager != null)
            {
                // The manager's dataset is serialized back into ARequestData only when it is
                // non-null. Otherwise ARequestData keeps whatever the manager left in it through
                // the ref parameter.
                ExDataSet dataSet = manager.GetBrandVersion(ABrandID, ref ARequestData);
                if (dataSet != null)
                {
                    ARequestData = dataSet.Vdata;
                }
            }

        }

        /// <summary>
        /// 取得服务器上品牌当前的价格发布版本 (m_price_publish_version of its T_Brand_Milestone row; 0
        /// when the brand has none).
        /// </summary>
        long IPartitionSubscribeServiceV2.GetBrandVersion(string ABrandID, ref byte[] ASysData)
        {
            long result = 0;
            CFactoryPriceSubscribeManager manager = GetSubscribeManager();
            if (manager != null)
            {
                // A separate null buffer is passed to the manager, so the caller's ASysData is
                // neither read nor changed.
                byte[] requestData = null;
                ExDataSet dataSet = manager.GetBrandVersion(ABrandID, ref requestData);
                if (dataSet != null && dataSet.Tables.Contains("T_Brand_Milestone") && dataSet.Tables["T_Brand_Milestone"].Rows.Count > 0)
                {
                    result = ExConvert.ToInt64(dataSet.Tables["T_Brand_Milestone"].Rows[0]["m_price_publish_version"]);
                }
            }

            return result;
        }

        /// <summary>
        /// 发布品牌版本信息表。
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ASysData"></param>
        public bool PublishBrandVersion(byte[] AData, ref byte[] ASysData)
        {
            bool blnIsOK = false;
            object[] parameters = new object[] { 
            AData
            };

            // Returns false unless the parameter check passes, AData unpacks to a table with at
            // least one row, and the manager's UpdatePublishVersion returns true. An empty table,
            // for example, returns false without reaching the manager.
            if (CheckMethodParameters(parameters))
            {
                ExDataTable exDataTable = ExDataTable.SetData(AData);
                if (exDataTable != null && exDataTable.Rows.Count > 0)
                {
                    CFactoryPriceSubscribeManager manager = GetSubscribeManager();
                    if (manager != null)
                    {
                        blnIsOK = manager.UpdatePublishVersion(exDataTable);
                    }
                }
            }

            return blnIsOK;
        }

        #endregion

        #region IRemotePartitionSubscribeService 成员


        /// <summary>
        /// Both explicit Nothing members forward to base.Nothing(), so the result is the same
        /// whichever interface the caller uses.
        /// </summary>
        int IBaseSubscribeService.Nothing()
        {
            return base.Nothing();
        }

        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }


}
