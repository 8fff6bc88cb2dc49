/*
 * Handles the subscriber side of remote partition replication. Incoming data and brand-version
 * bytes go to a lazily created CRemotePartitionDataSubscribeManager, which writes them locally and
 * refills the request bytes with the local tables' latest timestamps. Overloads differ mainly in
 * routing: the brand-scoped ExecCommit and GetPublishTableLastTime use the base class, while the
 * overloads without a brand use the manager. There is no try/finally here, so exceptions reach the
 * caller and ASysData is never written.
 */
using System;
using System.Linq;
using System.Data;

namespace Albelia.PartPlatform.Services
{
    using quaveTia.Common;
    using quaveTia.Common.Data;

    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.Interfaces;


    /// <summary>
    /// 远程分区数据订阅服务控制器类
    /// </summary>
    public class CRemotePartitionSubscribeController : CBaseSubscribeController, IFactoryPartitionSubscribeService, IRemotePartitionSubscribeService
    {
        /// <summary>
        /// 分区数据订阅管理器
        /// </summary>
        private CRemotePartitionDataSubscribeManager m_PartitionSubscribeManager;

        #region 构造函数

        /// <summary>
        /// 初始化类的实例
        /// </summary>
        public CRemotePartitionSubscribeController()
            : base()
        {
        }

        #endregion

        #region 获取分区数据订阅管理器，获取品牌版本号

        /// <summary>
        /// 获取分区数据订阅管理器
        /// </summary>
        /// <returns>返回分区数据订阅管理器</returns>
        protected CRemotePartitionDataSubscribeManager GetPartitionSubscribeManager()
        {
            // Created once while the field is null and then reused. It is initialised with the
            // controller's configuration role and data service.
            if (this.m_PartitionSubscribeManager == null)
            {
                this.m_PartitionSubscribeManager = new CRemotePartitionDataSubscribeManager();
                this.m_PartitionSubscribeManager.InitService(this.m_SysConfigRole, this.m_DataSvc);
            }
            return this.m_PartitionSubscribeManager;
        }

        /// <summary>
        /// 获取品牌发布版本号( ++ 新增 2012.11.08 添加服务端版本控制功能)
        /// </summary>
        /// <param name="ABrandID">品牌 ID</param>
        /// <param name="ASysData">系统可变参数</param>
        public long GetBrandVersion(String ABrandID, ref Byte[] ASysData)
        {
            // Defaults to 0 when the brand has no row in T_Brand_Milestone or the select yields no
            // table.
            long RetVal = 0;

            DataTable Table = this.GetBrandVervsion(ABrandID);
            if (Table != null && Table.Rows.Count > 0)
            {
                // Only the first matching row is read; any further rows for the same brand are
                // ignored.
                RetVal = ExConvert.ToInt64(Table.Rows[0]["m_publish_version"]);
            }

            return RetVal;
        }

        /// <summary>
        /// 获取品牌发布表中有关版本号的相关信息
        /// </summary>
        /// <param name="ABrandID">品牌 ID </param>
        /// <returns>品牌发布表中有关版本号的相关信息</returns>
        private DataTable GetBrandVervsion(String ABrandID)
        {
            DataTable Table = null;
            // where 条件：m_brand_id
            String WhereClause = String.Format("({0} = ?) ", "m_brand_id");
            // One positional parameter matches the single ? in the where clause, and all columns
            // are selected.
            IDataParameter[] Parameters = null;
            this.DataSvc.CreateDBParameters(1, out Parameters);
            Parameters[0].Value = ABrandID;
            // 投影列
            String FieldList = "*";

            // The row count returned by Select is not checked; the caller handles a null or empty
            // table.
            this.DataSvc.Select("T_Brand_Milestone", FieldList, WhereClause, out Table, Parameters);

            return Table;
        }

        #endregion

        #region 获取本地表最大时间戳(IPartitionSubscribeService)

        /// <summary>
        /// 获取本地表最大时间戳(IPartitionSubscribeService)
        /// </summary>
        /// <param name="ARequestTableData">本次返回的数据需要的本地表结构信息</param>
        public override void GetLocalTableLastTime(ref Byte[] ARequestTableData)
        {
            // Nothing happens unless the parameter check accepts the bytes; otherwise
            // ARequestTableData is returned as given.
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                CRemotePartitionDataSubscribeManager PartitionSubscribeManager = this.GetPartitionSubscribeManager();
                if (PartitionSubscribeManager != null)
                {
                    PartitionSubscribeManager.GetLocalTableLastTime(ref ARequestTableData);
                }
            }
        }

        /// <summary>
        /// 判断指定的表结构中是否存在品牌
        /// </summary>
        /// <param name="ASchemaTable">表结构信息</param>
        /// <returns>True：存在，False：不存在</returns>
        public Boolean IsExistsBrand(DataTable ASchemaTable)
        {
            Boolean RetVal = false;
            CRemotePartitionDataSubscribeManager PartitionSubscribeManager = this.GetPartitionSubscribeManager();
            if (PartitionSubscribeManager != null)
            {
                // Returns false when no manager is available; otherwise the manager's answer is
                // passed through.
                RetVal = PartitionSubscribeManager.IsExistsBrand(ASchemaTable);
            }
            return RetVal;
        }

        /// <summary>
        /// 判断指定的字段是否存在相应的结构表中
        /// </summary>
        /// <param name="ASchemaTable">表结构信息</param>
        /// <param name="AFieldName">字段名称</param>
        /// <returns>True:指定的字段在表中，False:指定的字段在表中不存在</returns>
        public Boolean IsExistsFields(DataTable ASchemaTable, String AFieldName)
        {
            Boolean RetVal = false;
            // Find searches by primary key, so the schema table must be keyed on field name;
            // without a primary key Find throws.
            DataRow Row = ASchemaTable.Rows.Find(AFieldName);
            if (Row != null)
            {
                RetVal = true;
            }
            return RetVal;
        }

        #endregion

        #region 更新本地表数据，获取本地表最大时间戳(IPartitionSubscribeService)

        /// <summary>
        /// 更新本地表数据
        /// </summary>
        /// <param name="AData">发布的数据（所需要的表数据）</param>
        /// <param name="ARequestTableData">远程表需要的数据</param>
        public override void UpdateData(Byte[] AData, ref Byte[] ARequestTableData)
        {
            // Writes AData locally and refills ARequestTableData with the local state.
            CRemotePartitionDataSubscribeManager PartitionSubscribeManager = this.GetPartitionSubscribeManager();
            if (PartitionSubscribeManager != null)
            {
                PartitionSubscribeManager.UpdateLocalData(AData, ref ARequestTableData);
            }
        }

        #endregion

        #region 更新本地数据库数据，获取本地表最大时间戳(IPartitionSubscribeService)

        /// <summary>
        /// 更新本地数据库数据，获取本地表最大时间戳(IPartitionSubscribeService)
        /// </summary>
        /// <param name="AData">发布的数据（所需要的表数据）</param>
        /// <param name="ARequestTableData">远程表需要的数据</param>
        /// <param name="ASysData">系统可变参数</param>
        public void ExecCommit(Byte[] AData, ref Byte[] ARequestTableData, ref Byte[] ASysData)
        {
            CRemotePartitionDataSubscribeManager PartitionSubscribeManager = this.GetPartitionSubscribeManager();
            if (PartitionSubscribeManager != null)
            {
                // Same manager call as UpdateData; ASysData is not touched.
                PartitionSubscribeManager.UpdateLocalData(AData, ref ARequestTableData);
            }
        }

        /// <summary>
        /// 更新本地数据库数据，获取本地表最大时间戳
        /// </summary>
        /// <param name="AData">发布的数据（所需要的表数据）</param>
        /// <param name="ARequestTableData">远程表需要的数据</param>
        /// <param name="ASysData">系统可变参数</param>
        public void ExecCommit(String ABrandID, Byte[] AData, ref Byte[] ARequestTableData, ref Byte[] ASysData)
        {
            // The brand-aware commit goes through the base class rather than this controller's
            // manager.
            base.UpdateData(ABrandID, AData, ref ARequestTableData);
        }

        #endregion

        #region 获取本地表最大时间戳

        /// <summary>
        /// 获取本地表最大时间戳(IPartitionSubscribeService)
        /// </summary>
        /// <param name="ARequestTableData">本次返回的数据需要的本地表结构信息</param>
        /// <param name="ASysData">系统可变参数</param>
        public void GetPublishTableLastTime(String ABrandID, ref Byte[] ARequestTableData, ref Byte[] ASysData)
        {
            // Brand-aware lookup in the base class. The no-brand overloads below go through this
            // class's override and the manager.
            base.GetLocalTableLastTime(ABrandID, ref ARequestTableData);
        }

        /// <summary>
        /// 获取本地表最大时间戳(IPartitionSubscribeService)
        /// </summary>
        /// <param name="ARequestTableData">本次返回的数据需要的本地表结构信息</param>
        /// <param name="ASysData">系统可变参数</param>
        public void GetPublishTableLastTime(ref Byte[] ARequestTableData, ref Byte[] ASysData)
        {
            // Calls this class's override, so its parameter check applies.
            this.GetLocalTableLastTime(ref ARequestTableData);
        }

        #endregion

        #region 发布品牌版本号( ++ 新增 2012.11.08 添加服务端版本控制功能)

        /// <summary>
        /// 发布品牌版本号( ++ 新增 2012.11.08 添加服务端版本控制功能)
        /// </summary>
        /// <param name="AData">品牌数据信息</param>
        /// <param name="ASysData">系统可变参数</param>
        public bool PublishBrandVersion(Byte[] AData, ref Byte[] ASysData)
        {
            Boolean RetVal = false;
            // Returns false when the bytes fail the check, do not deserialize, or hold no rows;
            // otherwise the manager's result is returned.
            if (this.CheckMethodParameters(AData))
            {
                ExDataTable DataTable = ExDataTable.SetData(AData);
                if (DataTable != null && DataTable.Rows.Count > 0)
                {
                    CRemotePartitionDataSubscribeManager PartitionSubscribeManager = this.GetPartitionSubscribeManager();
                    if (PartitionSubscribeManager != null)
                    {
                        RetVal = PartitionSubscribeManager.UpdatePublishVersion(DataTable);
                    }
                }
            }
            return RetVal;
        }

        #endregion

        /// <summary>
        /// Log markers 1 to 4 trace progress. A null parameter list stops after marker 1 without
        /// committing anything.
        /// </summary>
        public void ExecCommit(Byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            LogManagerHelper LogManagerHelper = new LogManagerHelper();
            LogManagerHelper.WriteErrorLog("ExecCommit 1", true);
            IDataParameterList ParamList = CDataParameterList.SetData(AParamData);
            if (ParamList != null)
            {
                LogManagerHelper.WriteErrorLog("ExecCommit 2", true);
                IExDataParameter Parameter = ParamList.Find("BrandID");

                // The brand id is read here, but the commit below goes through the three-argument
                // ExecCommit overload, which takes no brand.
                String BrandID = ExConvert.ToString(Parameter.Value);
                LogManagerHelper.WriteErrorLog("ExecCommit 3", true);
                // ARequestTableData is refilled by the manager through this call.
                this.ExecCommit(AData, ref ARequestTableData, ref ASysData);

                LogManagerHelper.WriteErrorLog("ExecCommit 4", true);
            }
        }

        public void GetPublishTableLastTime(Byte[] AParamData, ref Byte[] ARequestTableData, ref Byte[] ASysData)
        {
            // Behaves as the no-brand overload; AParamData is not read.
            this.GetLocalTableLastTime(ref ARequestTableData);
        }

        /// <summary>
        /// Unlike the long-returning GetBrandVersion, this overload returns the version data
        /// through ARequestData.
        /// </summary>
        public void GetBrandVersion(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
        {
            CRemotePartitionDataSubscribeManager SubscribeManager = this.GetPartitionSubscribeManager();
            if (SubscribeManager != null)
            {
                ExDataSet DataSet = SubscribeManager.GetBrandVersion(ABrandID, ref ARequestData);
                if (DataSet != null)
                {
                    // ARequestData is replaced only when the manager returns a DataSet; a null
                    // result leaves whatever the manager left in it.
                    ARequestData = DataSet.Vdata;
                }
            }

        }
    }
}
