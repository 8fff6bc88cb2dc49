/*
 * Wraps one customer application record held in the inherited Row, exposing each column as a typed
 * property. It also lazily pairs that record with the list of devices bound to the same account
 * and application. The device list is fetched from the device manager by AccountCode and UserAppID
 * the first time Count, the indexer or GetUserDeviceList needs it, renumbered, and then cached
 * until CancelEdit clears the inherited load flag. FindUserComputer and DeleteMac work on that
 * cached list, so it must be loaded first. Brand and group policy data sit in the row as
 * serialized bytes and are rebuilt into tables on request, with empty tables as fallback.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 客户应用信息
    /// </summary>
    public class CAccountApp : CBaseControllerEx
    {
        /// <summary>
        /// Separate from the device list: IndexOf searches this list, while Count, the indexer and
        /// FindUserComputer use m_UserDeviceList.
        /// </summary>
        private CAppMacList m_AppMacList = new CAppMacList();
        /// <summary>
        /// Held outside Row. RowToObject fills it from the source row's m_machine_code column, and
        /// the MachineCode setter changes only this field, never the row.
        /// </summary>
        private string m_MachineCode = string.Empty;
        private CAccountAppService m_Svc;
        /// <summary>
        /// Queried for the devices bound to AccountCode and UserAppID, and used to delete them.
        /// </summary>
        private CUserDeviceInfoManager m_UserDeviceInfoManager;
        /// <summary>
        /// Null until the first load; replaced by a fresh list on each reload after CancelEdit.
        /// </summary>
        private CUserDeviceInfoList m_UserDeviceList;
        /// <summary>
        /// 机器数
        /// </summary>
        public int Count
        {
            get
            {
                // Reading Count triggers the lazy load, so the first read queries the device
                // manager.
                GetUserDeviceList();
                if (m_UserDeviceList != null)
                {
                    return m_UserDeviceList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 机器实体对象
        /// </summary>
        public CUserDeviceInfo this[int AIndex]
        {
            get
            {
                // Going through Count loads the list if needed. For example, with 3 devices,
                // indexes 0 to 2 return items, and 3 or -1 return null instead of throwing.
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return m_UserDeviceList[AIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// 记录ID
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_rid"]);
            }
            set
            {
                Row["m_rid"] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(Row["m_sn"]);
            }
            set
            {
                Row["m_sn"] = value;
            }
        }

        /// <summary>
        /// 用户应用ID
        /// </summary>
        public string UserAppID
        {
            get
            {
                return Row["m_user_app_id"].ToString();
            }
            set
            {
                Row["m_user_app_id"] = value;
            }
        }

        /// <summary>
        /// 账户代码
        /// </summary>
        public string AccountCode
        {
            get
            {
                return Row["m_account_code"].ToString();
            }
            set
            {
                Row["m_account_code"] = value;
            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string AppID
        {
            get
            {
                return Row["m_app_id"].ToString();
            }
            set
            {
                Row["m_app_id"] = value;
            }
        }

        /// <summary>
        /// 已使用次数
        /// </summary>
        public int Usedegree
        {
            get
            {
                return ExConvert.ToInt32(Row["m_usedegree"]);
            }
            set
            {
                Row["m_usedegree"] = value;
            }
        }

        /// <summary>
        /// 验证方式
        /// </summary>
        public Verify_Mode VerifyMode
        {
            get
            {
                // The row stores the enum as a number: reading converts it to int and then casts
                // it, and the setter writes the enum value back as given.
                return (Verify_Mode)ExConvert.ToInt32(Row["m_verifymode"]);
            }
            set
            {
                Row["m_verifymode"] = value;
            }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        public string VerifyCode
        {
            get
            {
                return Row["m_verifycode"].ToString();
            }
            set
            {
                Row["m_verifycode"] = value;
            }
        }

        /// <summary>
        /// 是否已激活
        /// </summary>
        public bool IsActivate
        {
            get
            {
                return ExConvert.ToBoolean(Row["m_isactivate"]);
            }
            set
            {
                Row["m_isactivate"] = value;
            }
        }

        /// <summary>
        /// 生效日期
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return ExConvert.ToDateTime(Row["m_begin_date"]);
            }
            set
            {
                Row["m_begin_date"] = value;
            }
        }

        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return ExConvert.ToDateTime(Row["m_end_date"]);
            }
            set
            {
                Row["m_end_date"] = value;
            }
        }

        /// <summary>
        /// 激活码生效方式
        /// </summary>
        public EAvailabilityMode AvailabilityMode
        {
            get
            {
                // Same round trip as VerifyMode: stored numerically and cast back to
                // EAvailabilityMode on read.
                return (EAvailabilityMode)ExConvert.ToInt32(Row["m_availability_mode"]);
            }
            set
            {
                Row["m_availability_mode"] = value;
            }
        }

        /// <summary>
        /// 可用生命周期
        /// </summary>
        public int Usefullife
        {
            get
            {
                return ExConvert.ToInt32(Row["m_usefullife"]);
            }
            set
            {
                Row["m_usefullife"] = value;
            }
        }

        /// <summary>
        /// 是否绑定机器
        /// </summary>
        public bool IsBindMc
        {
            get
            {
                return ExConvert.ToBoolean(Row["m_isbindmac"]);
            }
            set
            {
                Row["m_isbindmac"] = value;
            }
        }

        /// <summary>
        /// 机器ID
        /// </summary>
        public string MachineID
        {
            get
            {
                return Row["m_machine_id"].ToString();
            }
            set
            {
                Row["m_machine_id"] = value;
            }
        }

        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineCode
        {
            get
            {
                return m_MachineCode;
            }
            set
            {
                m_MachineCode = value;
            }
        }

        /// <summary>
        /// 当前已使用量
        /// </summary>
        public int UsedAmount
        {
            get
            {
                return ExConvert.ToInt32(Row["m_used_amount"]);
            }
            set
            {
                Row["m_used_amount"] = value;
            }
        }

        /// <summary>
        /// 激活产品品牌
        /// </summary>
        private byte[] ActivateBrand
        {
            // Private: callers set it through UpdateActivateBrand and read it through
            // GetActivateBrand or GetActivateBrandData. The column holds the brand table in
            // serialized byte form.
            get
            {
                return ExConvert.ToBytes(Row["m_activate_brand"]);
            }
            set
            {
                Row["m_activate_brand"] = value;
            }
        }

        /// <summary>
        /// 分组策略信息
        /// </summary>
        public byte[] GroupPolicy
        {
            get
            {
                return ExConvert.ToBytes(Row["m_group_policy"]);
            }
            set
            {
                Row["m_group_policy"] = value;
            }
        }

        /// <summary>
        /// 证书策略
        /// </summary>
        public byte[] CertificatePolicy
        {
            get
            {
                return ExConvert.ToBytes(Row["m_certificate_policy"]);
            }
            set
            {
                Row["m_certificate_policy"] = value;
            }
        }

        /// <summary>
        /// 证书
        /// </summary>
        public byte[] Certificate
        {
            get
            {
                return ExConvert.ToBytes(Row["m_certificate"]);
            }
            set
            {
                Row["m_certificate"] = value;
            }
        }

        /// <summary>
        /// 证书签名
        /// </summary>
        public byte[] Signature
        {
            get
            {
                return ExConvert.ToBytes(Row["m_signature"]);
            }
            set
            {
                Row["m_signature"] = value;
            }
        }

        /// <summary>
        /// 是否已下载
        /// </summary>
        public bool IsDownload
        {
            get
            {
                return ExConvert.ToBoolean(Row["m_is_download"]);
            }
            set
            {
                Row["m_is_download"] = value;
            }
        }

        /// <summary>
        /// 更新分组对象信息
        /// </summary>
        /// <param name="AGroupPolicy">分组对象信息</param>
        public void UpdateGroupPolicy(ExDataTable AGroupPolicy)
        {
            // Stores the table's serialized bytes; GetGroupPolicy later rebuilds a table from
            // them.
            this.GroupPolicy = AGroupPolicy.Vdata;
        }

        /// <summary>
        /// 更新激活产品品牌
        /// </summary>
        /// <param name="ABrandTable">品牌数据表</param>
        public void UpdateActivateBrand(ExDataTable ABrandTable)
        {
            // Serializes the brand table into the row; GetActivateBrand reverses this and sets the
            // m_brand_id key again.
            this.ActivateBrand = ABrandTable.Vdata;
        }

        /// <summary>
        /// 更新激活产品品牌
        /// </summary>
        /// <param name="ABrandData">品牌对象数据</param>
        public void UpdateActivateBrand(byte[] ABrandData)
        {
            // Stores the bytes as given, with no check that they rebuild into a brand table.
            ActivateBrand = ABrandData;
        }

        /// <summary>
        /// Leaves the device manager unset, so the members that load or delete devices need the
        /// three-argument constructor.
        /// </summary>
        public CAccountApp()
        {
        }

        public CAccountApp(ISysConfigRole ASysConfigRole, CUserDeviceInfoManager AUserDeviceInfoManager, CAccountAppService Svc)
            : base(ASysConfigRole)
        {
            m_UserDeviceInfoManager = AUserDeviceInfoManager;
            m_Svc = Svc;
        }

        /// <summary>
        /// 查找用户绑定机器
        /// </summary>
        /// <param name="AComputerCode">机器码</param>
        /// <returns></returns>
        public CUserDeviceInfo FindUserComputer(string AComputerCode)
        {
            CUserDeviceInfo dResult = null;
            // Searches only the cached list and does not load it, so this returns null until
            // Count, the indexer or GetUserDeviceList has run. Machine codes are compared with
            // CCommonOperation.SameText, and the first match wins.
            if (m_UserDeviceList != null)
            {
                foreach (CUserDeviceInfo lAppMac in m_UserDeviceList)
                {
                    if (CCommonOperation.SameText(lAppMac.ComputerCode, AComputerCode))
                    {
                        dResult = lAppMac;
                        break;
                    }
                }
            }
            return dResult;
        }

        /// <summary>
        /// 获取用户绑定机器
        /// </summary>
        /// <returns></returns>
        public CUserDeviceInfoList GetUserDeviceList()
        {
            // Loads once per load cycle. CancelEdit resets the inherited m_IsLoaded flag, so the
            // next call queries the manager again.
            if (!m_IsLoaded)
            {
                m_IsLoaded = true;
                if (m_UserDeviceList != null)
                {
                    // Empties the previous list object before it is replaced, so a caller still
                    // holding the old reference sees it empty rather than stale.
                    m_UserDeviceList.Clear();
                }

                // AccountCode and UserAppID come from Row, so RowToObject or the setters must have
                // filled them before the first load.
                m_UserDeviceList = m_UserDeviceInfoManager.GetUserDeviceList(AccountCode, UserAppID);

                if (m_UserDeviceList != null)
                {
                    // Numbers devices in load order: three devices get SN 1, 2 and 3. Each item's
                    // changes are accepted right after, so the numbering counts as loaded state,
                    // not a pending edit.
                    int lSn = 0;
                    foreach (CUserDeviceInfo lItem in m_UserDeviceList)
                    {
                        lItem.SN = ++lSn;
                        m_UserDeviceInfoManager.AcceptChanges(lItem);
                    }
                }
                m_IsLoaded = true;
            }
            return m_UserDeviceList;
        }

        /// <summary>
        /// Deletes the device through the manager, then drops it from the cached list; the return
        /// value is the manager's result.
        /// </summary>
        public bool DeleteMac(CUserDeviceInfo AppMac)
        {
            bool lResult = m_UserDeviceInfoManager.Delete(AppMac);
            m_UserDeviceList.Remove(AppMac);
            return lResult;
        }

        /// <summary>
        /// 行到实体对象的转换
        /// </summary>
        /// <param name="ARow"></param>
        public override void RowToObject(DataRow ARow)
        {
            // Copies every column except m_sn, which keeps the value this row already had. The
            // source row must contain all these columns, including m_machine_code, because the
            // DataRow indexer throws for an unknown column name.
            Row["m_rid"] = ARow["m_rid"];
            Row["m_user_app_id"] = ARow["m_user_app_id"];
            Row["m_account_code"] = ARow["m_account_code"];
            Row["m_app_id"] = ARow["m_app_id"];
            Row["m_usedegree"] = ARow["m_usedegree"];
            Row["m_isactivate"] = ARow["m_isactivate"];
            Row["m_verifymode"] = ARow["m_verifymode"];
            Row["m_verifycode"] = ARow["m_verifycode"];
            Row["m_begin_date"] = ARow["m_begin_date"];
            Row["m_end_date"] = ARow["m_end_date"];
            Row["m_usefullife"] = ARow["m_usefullife"];
            Row["m_isbindmac"] = ARow["m_isbindmac"];
            Row["m_machine_id"] = ARow["m_machine_id"];
            Row["m_availability_mode"] = ARow["m_availability_mode"];
            Row["m_used_amount"] = ARow["m_used_amount"];
            Row["m_activate_brand"] = ARow["m_activate_brand"];
            Row["m_group_policy"] = ARow["m_group_policy"];
            Row["m_certificate_policy"] = ARow["m_certificate_policy"];
            Row["m_certificate"] = ARow["m_certificate"];
            Row["m_signature"] = ARow["m_signature"];
            Row["m_is_download"] = ARow["m_is_download"];
            // The machine code goes into the field rather than into Row.
            m_MachineCode = ARow["m_machine_code"].ToString();
        }

        /// <summary>
        /// 取消修改
        /// </summary>
        public void CancelEdit()
        {
            // Only marks the device list as unloaded. The cached list and the row values stay as
            // they are until the next load replaces the list.
            m_IsLoaded = false;
        }

        /// <summary>
        /// 获取绑定机器索引
        /// </summary>
        /// <param name="AMachineID"></param>
        /// <returns></returns>
        public int IndexOf(string AMachineID)
        {
            // No match yields -1.
            int result = -1;
            // Compares each entry's MachineID with CCommonOperation.StringEquals and returns the
            // index of the first match.
            for (int i = 0; i < m_AppMacList.Count; i++)
            {
                CAppMac lAppMac = m_AppMacList[i];
                if (CCommonOperation.StringEquals(lAppMac.MachineID, AMachineID))
                {
                    result = m_AppMacList.IndexOf(lAppMac);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 取得激活产品品牌
        /// </summary>
        /// <returns>激活品牌数据表</returns>
        public ExDataTable GetActivateBrand()
        {
            ExDataTable dResult = null;
            // If there are no stored bytes, or they do not rebuild into a table, the fallback
            // below supplies an empty brand table from CAccountBrandManager.
            if (this.ActivateBrand != null)
            {
                dResult = ExDataTable.SetData(this.ActivateBrand);
                if (dResult != null)
                {
                    // Sets m_brand_id as the primary key on the rebuilt table so rows can be found
                    // by brand ID.
                    SetPrimaryKey(dResult, new string[] { "m_brand_id" });
                }
            }
            if (dResult == null)
            {
                dResult = CAccountBrandManager.ConstructUserBrandTable();
            }
            return dResult;
        }

        /// <summary>
        /// 取得激活产品品牌
        /// </summary>
        /// <returns>激活品牌数据表</returns>
        public byte[] GetActivateBrandData()
        {
            return ActivateBrand;
        }

        /// <summary>
        /// 取得分组策略
        /// </summary>
        /// <returns>分组策略数据表</returns>
        public ExDataTable GetGroupPolicy()
        {
            ExDataTable dResult = null;
            if (this.GroupPolicy != null)
            {
                // Unlike GetActivateBrand, this sets no primary key on the rebuilt table.
                dResult = ExDataTable.SetData(this.GroupPolicy);
            }
            // With no stored bytes, or bytes that yield no table, an empty policy table (the form
            // a group policy editor's bytes take) is returned instead of null.
            if (dResult == null)
            {
                dResult = ExDataTable.SetData(new CDataWrapHelper().UserData);
            }
            return dResult;
        }
    }
}

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// Holds the m_is_select column name used by code in this namespace.
    /// </summary>
    internal struct TempUserAppTable
    {
        internal static string IsSelect = "m_is_select";
    }
}
