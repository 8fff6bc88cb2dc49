/*
 * Serves report data as serialized tables. AskTable unpacks a parameter list and requires a design
 * bill ID in it. It then passes the report ID to _QueryReport, which picks either a quote-bill
 * path or the general path. Each path asks the config helper for lists of master and child SQL,
 * runs them against one shared parameter list, and merges the results into tables named
 * master_data and detail_data. The quote-bill paths first create a quote bill and add its ID to
 * that list, and template and global-setting tables are appended last. AskTableList returns the
 * helper's report list, and both public calls report errors through the system-data begin and end
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quaveTia.Common;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.BizPlatform.Common.DBManager;
using Albelia.BizPlatform.Common;
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Common.BizReportSP
{
    public class CReportSP:CBaseDBManager, IReportService
    {
        /// <summary>
        /// The numbers match the AReportID passed to AskTable. Only QuoteBill, QuoteBillBySort and
        /// QuotebillByArea get their own path in _QueryReport; every other value, including any
        /// number outside this list, goes to _CreateReport.
        /// </summary>
        private enum EReportID
        {
            /// <summary>
            /// 报价单
            /// </summary>
            QuoteBill=1,
            /// <summary>
            /// 报价单
            /// </summary>
            QuoteBillBySort=2,
            /// <summary>
            /// 按区域划分报价单
            /// </summary>
            QuotebillByArea = 3,
            /// <summary>
            /// 订单打印
            /// </summary>
            OrderBill = 4,
            /// <summary>
            /// 物料报表
            /// </summary>
            GoodsSummary = 5,
            /// <summary>
            /// 板材汇总
            /// </summary>
            BoardSummary = 6,
            /// <summary>
            /// 五金汇总
            /// </summary>
            HardwareSummary = 7,
            /// <summary>
            /// 板件加工报表
            /// </summary>
            BoardProcessBill = 8,
            /// <summary>
            /// 门皮加工报表
            /// </summary>
            DorrProcessBill = 9,
            /// <summary>
            /// 开料清单
            /// </summary>
            CutBoardBill = 10,
            /// <summary>
            /// 板材报价单
            /// </summary>
            BoardQuoteBill = 11,
            /// <summary>
            /// 五金报价单
            /// </summary>
            HardwareQuoteBill = 12,

            /// <summary>
            /// 开料清单(物料单)
            /// </summary>
            CutBoardMaterialBill = 13

        }

        /// <summary>
        /// Built by FindConfigHelper on its first call and reused by every later report call on
        /// this instance.
        /// </summary>
        private CReportConfigHelper m_ReportConfigHelper;

        private CQuotePriceDBManager m_QuotePriceDBManager;
        /// <summary>
        /// Creates the quote price manager on first access and initializes it with this instance's
        /// system config and data service; later reads return the same object.
        /// </summary>
        public CQuotePriceDBManager QuotePriceDBManager
        {
            get
            {
                if (m_QuotePriceDBManager == null)
                {
                    m_QuotePriceDBManager = new CQuotePriceDBManager();
                    m_QuotePriceDBManager.InitService(m_SysConfigRole, m_DataSvc);
                }
                return m_QuotePriceDBManager;
            }
        }

        /// <summary>
        /// 查询指定订单
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADesignBillID"></param>
        /// <returns></returns>
        private quaveTia.Common.Data.ExDataTable _QuerySpecifityOrder(string AOrganCode,string ADesignBillID)
        {
            // The two positional placeholders bind in order, organ code first and design bill ID
            // second, which matches how the parameter array is filled below. Without a data
            // service the method returns null.
            quaveTia.Common.Data.ExDataTable mDataTable = null;
            string mFinder = String.Format("({0} = ?) and ({1} = ?)", "m_organ_code", TOrderFieldDefine.DesignBillID);
            IDataParameter[] mParams = null;
            if (DataSvc != null)
            {
                DataSvc.CreateDBParameters(2, out mParams);
                mParams[0].Value = AOrganCode;
                mParams[1].Value = ADesignBillID;
                string mFields = "*";
                this.DataSvc.Select("T_Order", mFields, mFinder, out mDataTable, mParams);
            }
            return mDataTable;
        }
        /// <summary>
        /// 获取报表清单
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        private quaveTia.Common.Data.ExDataTable _QueryReportList(string AOrganCode)
        {
            quaveTia.Common.Data.ExDataTable mDataTable = null;
            // An empty finder with no parameters selects every row of T_ReportList.
            string mFinder = String.Empty;
            IDataParameter[] mParams = null;
            if (DataSvc != null)
            {
                string mFields = "*";
                this.DataSvc.Select("T_ReportList", mFields, mFinder, out mDataTable, mParams);
            }
            return mDataTable;
        }
        /// <summary>
        /// 获取订单状态
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADesignBillID"></param>
        /// <returns></returns>
        private EOrderStatus _QueryOrderStatus(string AOrganCode,string ADesignBillID)
        {
            // Only the first matching row is read, and its m_order_status integer is cast straight
            // to EOrderStatus. With no data service or no matching order, the result stays osNone.
            EOrderStatus mResult=EOrderStatus.osNone;

            if (DataSvc != null)
            {
                
                quaveTia.Common.Data.ExDataTable mDataTable = _QuerySpecifityOrder(AOrganCode,ADesignBillID);
                if (mDataTable != null && mDataTable.Rows.Count > 0)
                {
                    mResult = (EOrderStatus)ExConvert.ToInt32(mDataTable.Rows[0]["m_order_status"]);
                }
            }

            return mResult;
        }

        private IReportConfigHelper FindConfigHelper()
        {
            if (m_ReportConfigHelper == null)
            {
                // The app type is checked only when the helper is first built, so the class chosen
                // then stays in use for this instance.
                if (AppRole.AppType == EAppType.Factory)
                {
                    m_ReportConfigHelper = new CFactoryReportConfigHelper(m_SysConfigRole);
                }
                else
                {
                    m_ReportConfigHelper = new CStandardReportConfigHelper(m_SysConfigRole);

                }
                // Init runs once, right after construction, with the user info, system config and
                // data service.
                m_ReportConfigHelper.InitService(m_UserInfo, m_SysConfigRole, m_DataSvc);
            }
            return m_ReportConfigHelper;
        }

        /// <summary>
        /// Appends each source entry to the target in order, with no check for names the target
        /// already holds.
        /// </summary>
        private void _CopyParams(IDataParameterList ASource,IDataParameterList  ATarget)
        {
            for (int i=0;i<ASource.Count;i++)
            {
                ATarget.Add(ASource[i]);
            }
        }

        /// <summary>
        /// 将新的查询合并到表中
        /// </summary>
        /// <param name="ASource"></param>
        /// <param name="ATarget"></param>
        private void _CombinMasterTable(quaveTia.Common.Data.ExDataTable ASource, quaveTia.Common.Data.ExDataTable ATarget)
        {
            // Merges only one row. Columns missing from the target are added and filled from the
            // source's first row into the target's first row, while columns the target already has
            // keep their values. Example: target has A,B and source has B,C, so only C is added,
            // taking the source's row-0 value.
            if (CheckMethodParameters(ASource, ATarget))
            {
                DataRow mTargetRow = null;
                DataRow mSourceRow = null;
                if (ATarget.Rows.Count > 0)
                {
                    mTargetRow = ATarget.Rows[0];
                }
                if (ASource.Rows.Count > 0)
                {
                    mSourceRow = ASource.Rows[0];
                }
                foreach (DataColumn mItem in ASource.Columns)
                {
                    if (!ATarget.Columns.Contains(mItem.ColumnName))
                    {
                        ATarget.Columns.Add(mItem.ColumnName, mItem.DataType);
                        if (CheckMethodParameters(mSourceRow, mTargetRow))
                        {
                            mTargetRow[mItem.ColumnName] = mSourceRow[mItem.ColumnName];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 将新增加的合并到子表中
        /// </summary>
        /// <param name="ASourceTable"></param>
        /// <param name="ATargetTable"></param>
        private void _CombinChildTable(quaveTia.Common.Data.ExDataTable ASourceTable, quaveTia.Common.Data.ExDataTable ATargetTable)
        {
            // Unlike the master merge, every source row is appended. Missing columns are added
            // first, then each source row is copied into a new target row, so columns the source
            // lacks keep their defaults. Example: target A,B with 2 rows plus source B,C with 3
            // rows gives 5 rows with columns A,B,C.
            if (CheckMethodParameters(ASourceTable, ATargetTable))
            {
                foreach (System.Data.DataColumn mItem in ASourceTable.Columns)
                {
                    if (!ATargetTable.Columns.Contains(mItem.ColumnName))
                    {
                        ATargetTable.Columns.Add(mItem.ColumnName, mItem.DataType);
                    }
                }
                if (ASourceTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow mSourceRow in ASourceTable.Rows)
                    {
                        System.Data.DataRow mTargetRow = ATargetTable.NewRow();
                        foreach (System.Data.DataColumn mItem in ASourceTable.Columns)
                        {
                            mTargetRow[mItem.ColumnName] = mSourceRow[mItem.ColumnName];
                        }
                        ATargetTable.Rows.Add(mTargetRow);
                    }
                }

            }
        }

        /// <summary>
        /// Extra parameters returned by the helper are appended to the caller's list, so they stay
        /// in AParams for the child query that runs next.
        /// </summary>
        private quaveTia.Common.Data.ExDataTable _GetMasterTable(int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataTable mResult = null;
            IList<string> mSqlList = null;
            IReportConfigHelper mConfigHelper = FindConfigHelper();
            if (mConfigHelper != null)
            {
                IDataParameterList mTempParams = null;
                IExDataParameter mOrganParameter=AParams.Find(CReportParamName.OrganCode);
                string mOrganCode = mOrganParameter != null ? ExConvert.ToString(mOrganParameter.Value) : string.Empty;

                mSqlList = mConfigHelper.GetMasterSQL(AReportID, ARightObjectKey, out mTempParams);
                if (mSqlList != null && mSqlList.Count > 0)
                {
                    if (mTempParams != null && mTempParams.Count > 0)
                    {
                        _CopyParams(mTempParams, AParams);
                    }
                    quaveTia.Common.Data.ExDataTable mTempData=null;
                    // The first non-null result becomes the base table, and each later result is
                    // merged into it. _CombinMasterTable runs on every pass, including the first,
                    // when mTempData is still null.
                    foreach (string strSql in mSqlList)
                    {
                        if (mResult == null)
                        {
                            mResult = Select(strSql, AParams);
                        }
                        else
                        {
                            mTempData = Select(strSql, AParams);
                        }
                        _CombinMasterTable(mTempData, mResult);
                    }
                    if (mResult != null)
                    {
                        // _CreateReport uses the same name for its empty fallback table, so
                        // readers of the data set can find the master table by this name either
                        // way.
                        mResult.TableName = "master_data";
                    }
                }
            }

            return mResult;
        }

        /// <summary>
        /// Follows the same steps as _GetMasterTable but with the child SQL list. It stacks the
        /// rows of every statement instead of merging first rows, and names the result detail_data.
        /// </summary>
        private quaveTia.Common.Data.ExDataTable _GetChildTable(int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataTable mResult = null;
            IList<string> mSqlList = null;
            IReportConfigHelper mConfigHelper = FindConfigHelper();
            if (mConfigHelper != null)
            {
                IDataParameterList mTempParams = null;
                mSqlList = mConfigHelper.GetChildSQL(AReportID, ARightObjectKey, out mTempParams);
                if (mSqlList != null && mSqlList.Count > 0)
                {
                    if (mTempParams != null && mTempParams.Count > 0)
                    {
                        _CopyParams(mTempParams, AParams);
                    }
                    quaveTia.Common.Data.ExDataTable mTempData = null;
                    foreach (string strSql in mSqlList)
                    {
                        if (mResult == null)
                        {
                            mResult = Select(strSql, AParams);
                        }
                        else
                        {
                            mTempData = Select(strSql, AParams);
                        }
                        _CombinChildTable(mTempData, mResult);
                    }
                    if (mResult != null)
                    {
                        mResult.TableName = "detail_data";
                    }
                }
            }

            return mResult;
        }


        /// <summary>
        /// The design bill ID parameter is required, and its Value is cast to String, so it must
        /// hold a string or null. The same ID is passed as both the second and third argument, and
        /// AIsSort is forwarded unchanged.
        /// </summary>
        private quaveTia.Common.Data.ExDataSet _CreateQuoteBill(string AOrganCode, int AReportID, string ARightObjectKey, IDataParameterList AParams, bool AIsSort)
        {
            quaveTia.Common.Data.ExDataSet mResult = new quaveTia.Common.Data.ExDataSet();

            IExDataParameter mPartdocParam = AParams.Find(CReportParamName.DesignBillID);
            if(CheckMethodParameters(mPartdocParam ))
            {
                //创建报价单
                string strBillID = QuotePriceDBManager._CreateQuotePriceBill(AOrganCode, (String)mPartdocParam.Value, (String)mPartdocParam.Value, AIsSort);
                // When no bill ID comes back, no data tables are added and an empty data set is
                // returned; _QueryReport may still append template and global tables to it.
                if (!string.IsNullOrEmpty(strBillID))
                {
                    // The quotebill_id parameter must be in AParams before the master and child
                    // SQL run, since both Select loops bind from this list.
                    IExDataParameter mTempParam = new CExDataParameter();
                    mTempParam.ParameterName = CReportParamName.QuoteBillID;
                    mTempParam.DbTypeName = "string";
                    mTempParam.Value = strBillID;
                    AParams.Add(mTempParam);

                    //查询数据
                    quaveTia.Common.Data.ExDataTable mMasterDataTable = _GetMasterTable(AReportID, ARightObjectKey, AParams);
                    if (mMasterDataTable != null)
                    {
                        mResult.Tables.Add(mMasterDataTable);
                    }
                    quaveTia.Common.Data.ExDataTable mChildDataTable = _GetChildTable(AReportID, ARightObjectKey, AParams);
                    if (mChildDataTable != null)
                    {
            
                        mResult.Tables.Add(mChildDataTable);
                    }
                }
            }
     

            return mResult;
        }


        /// <summary>
        /// Same flow as _CreateQuoteBill, except the bill is created by _CreateAreaQuotePriceBill
        /// from only the organ code and the design bill ID, with no sort flag.
        /// </summary>
        private quaveTia.Common.Data.ExDataSet _CreateAreaQuotePriceBill(string AOrganCode, int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataSet mResult = new quaveTia.Common.Data.ExDataSet();

            IExDataParameter mPartdocParam = AParams.Find(CReportParamName.DesignBillID);
            if (CheckMethodParameters(mPartdocParam))
            {
                string strBillID = QuotePriceDBManager._CreateAreaQuotePriceBill(AOrganCode, (String)mPartdocParam.Value);
                if (!string.IsNullOrEmpty(strBillID))
                {
                    IExDataParameter mTempParam = new CExDataParameter();
                    mTempParam.ParameterName = CReportParamName.QuoteBillID;
                    mTempParam.DbTypeName = "string";
                    mTempParam.Value = strBillID;
                    AParams.Add(mTempParam);
                    quaveTia.Common.Data.ExDataTable mMasterDataTable = _GetMasterTable(AReportID, ARightObjectKey, AParams);
                    if (mMasterDataTable != null)
                    {
                        mResult.Tables.Add(mMasterDataTable);
                    }
                    quaveTia.Common.Data.ExDataTable mChildDataTable = _GetChildTable(AReportID, ARightObjectKey, AParams);
                    if (mChildDataTable != null)
                    {
                        mResult.Tables.Add(mChildDataTable);
                    }
                }
            }

            return mResult;
        }

        /// <summary>
        /// Unlike the quote-bill paths, this path always includes a master_data table, adding an
        /// empty one when the master query yields nothing. The detail table is added only when one
        /// exists.
        /// </summary>
        private quaveTia.Common.Data.ExDataSet _CreateReport(int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataSet mResult = new quaveTia.Common.Data.ExDataSet();
            //查询数据
            quaveTia.Common.Data.ExDataTable mMasterDataTable = _GetMasterTable(AReportID, ARightObjectKey, AParams);
            if (mMasterDataTable!=null)
            {
                mResult.Tables.Add(mMasterDataTable);
            }
            else
            {
                mMasterDataTable = new quaveTia.Common.Data.ExDataTable();
                mMasterDataTable.TableName = "master_data";
                mResult.Tables.Add(mMasterDataTable);
            }
            quaveTia.Common.Data.ExDataTable mChildDataTable = _GetChildTable(AReportID, ARightObjectKey, AParams);
            if (mChildDataTable != null)
            {
                mResult.Tables.Add(mChildDataTable);
            }

            return mResult;
        }


        private quaveTia.Common.Data.ExDataSet _QueryReport(string AOrganCode,int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataSet mResult = null;
            // Example: report ID 2 calls _CreateQuoteBill with AIsSort true, while ID 5 and any
            // other unlisted number go to _CreateReport.
            switch ((EReportID)AReportID)
            {
                case EReportID.QuoteBill:
                    mResult = _CreateQuoteBill(AOrganCode,AReportID, ARightObjectKey, AParams,false);
                    break;
                case EReportID.QuoteBillBySort:
                    mResult = _CreateQuoteBill(AOrganCode,AReportID, ARightObjectKey, AParams, true);
                    break;
                case EReportID.QuotebillByArea:
                    mResult = _CreateAreaQuotePriceBill(AOrganCode, AReportID, ARightObjectKey, AParams);
                    break;
                default:
                    mResult=_CreateReport(AReportID,ARightObjectKey,AParams);
                    break;
            }

            // These tables are appended after the data tables, so the order is master, detail,
            // template, then global settings, with any null table skipped. Every branch above
            // returns a new data set, so this block always runs.
            if (mResult != null)
            {
                IReportConfigHelper mHelper=FindConfigHelper();
                quaveTia.Common.Data.ExDataTable mTable = mHelper.GetTemplateData(AReportID, ARightObjectKey);
                if (mTable != null)
                {
                    mResult.Tables.Add(mTable);
                }
                
                //查询报表公用参数
                quaveTia.Common.Data.ExDataTable mReportGlobalSetTable = mHelper.GetReportGlobalSetting();
                if (mReportGlobalSetTable != null)
                {
                    mResult.Tables.Add(mReportGlobalSetTable);
                }

            }

            return mResult;
        }

        /// <summary>
        /// 查询报表数据
        /// </summary>
        /// <param name="AParamData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] AskTable(string AOrganCode ,int AReportID, string ARightObjectKey, byte[] AParamData, ref byte[] ASysData)
        {
            // Returns null when the parameters lack partdoc_id or the data set has no tables.
            // Otherwise it returns the serialized Vdata of the whole data set, which can hold only
            // template and global tables.
            byte[] mResult=null;
            IErrorMsg mError = GetErrorObj( ref  m_ErrorObj);
            string mMessage = string.Empty;
            BeginTransactSystemData(ASysData );
            try
            {
                using (IDataAccess mService = this.DataSvc)
                {
                    // AParamData is deserialized into the list that every query in this call
                    // reads, and that the quote-bill paths and helper parameters extend.
                    IDataParameterList mParams = CDataParameterList.SetData(AParamData);
                    IExDataParameter mPartdocParam=mParams.Find(CReportParamName.DesignBillID);
                    if (mPartdocParam != null)
                    {
                        //查询数据
                        quaveTia.Common.Data.ExDataSet mDataSet = _QueryReport(AOrganCode, AReportID, ARightObjectKey, mParams);

                        if (mDataSet.Tables.Count > 0)
                        {
                            mResult = mDataSet.Vdata;
                        }
                    }

                }
            }
            catch (Exception Err)
            {
                // Any exception leaves mResult null and is recorded in mError, which
                // EndTransactSystemData then packs into ASysData.
                ErrorTransact(Err, ref  mError);
            }
            finally
            {
                DataWrapSvc.AddSysDataProperty("Message", mMessage);
                // ASysData is replaced here on both success and failure, so callers always get
                // fresh system data back.
                ASysData = EndTransactSystemData( mError);
            }
            return mResult;

        }


        /// <summary>
        /// 查询报表清单
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] AskTableList(string AOrganCode,  ref byte[] ASysData)
        {
            // Uses the config helper's QueryReportList with the organ code, not _QueryReportList;
            // the result is null when the helper returns no table or an exception is caught.
            byte[] mResult = null;
            IErrorMsg mError = GetErrorObj(ref  m_ErrorObj);
            string mMessage = string.Empty;
            BeginTransactSystemData(ASysData);
            try
            {
                IReportConfigHelper mConfigHelper=FindConfigHelper();
                quaveTia.Common.Data.ExDataTable mReportTable = mConfigHelper.QueryReportList(AOrganCode);
                if (mReportTable != null)
                {
                    mResult = mReportTable.Vdata;
                }

            }
            catch (Exception Err)
            {
                ErrorTransact(Err, ref  mError);
            }
            finally
            {
                DataWrapSvc.AddSysDataProperty("Message", mMessage);
                ASysData = EndTransactSystemData(mError);
            }
            return mResult;

        }
    }
}
