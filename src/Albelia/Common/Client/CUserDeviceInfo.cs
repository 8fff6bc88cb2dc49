/*
 * Represents one device entry of a user application and hands out the device table filtered to
 * that entry. SetDeviceList, reachable only within the assembly, stores a table that several
 * objects may share. GetDeviceList then points that table's DefaultView filter at this object's
 * UserAppID and ComputerCode.
 */
using System;
using System.Data;
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 用户设备对象标识类
    /// </summary>
    public class CUserDeviceInfo : CBaseControllerEx
    {
        /// <summary>
        /// Stays null until SetDeviceList runs, and GetDeviceList returns null until then.
        /// </summary>
        private ExDataTable m_DeviceList;

        /// <summary>
        /// Get/Set 关键字段：记录集的RID号
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set  { Row["m_rid"] = value; }
        }

        /// <summary>
        /// Get/Set 关键字段：记录集的SN号(客户端使用)
        /// </summary>
        public long SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        /// <summary>
        /// 用户应用标识
        /// </summary>
        public string UserAppID
        {
            get { return Row["m_user_app_id"].ToString(); }
            set { Row["m_user_app_id"] = value; }
        }

        /// <summary>
        /// 设备机器码
        /// </summary>
         public string ComputerCode
         {
             get { return Row["m_computer_code"].ToString(); }
             set { Row["m_computer_code"] = value; }
         }

        /// <summary>
        /// 设备名称
        /// </summary>
         public string HostName
         {
             get { return Row["m_host_name"].ToString(); }
             set { Row["m_host_name"] = value; }
         }

        /// <summary>
         /// 构造函数
        /// </summary>
        public CUserDeviceInfo() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统服务配置对象</param>
        public CUserDeviceInfo(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { }

        /// <summary>
        /// 将设备数据集导入到对象中
        /// </summary>
        /// <param name="ATable">设置数据集</param>
        internal void SetDeviceList(ExDataTable ATable)
        {
            m_DeviceList = ATable;
        }

        /// <summary>
        /// 获取设备数据集
        /// </summary>
        /// <returns>设备数据集</returns>
        public DataTable GetDeviceList()
        {
            if (m_DeviceList != null)
            {
                 DataView dDataView = m_DeviceList.DefaultView;
                 // With UserAppID A1 and ComputerCode C9 the filter is (m_user_app_id = 'A1') and
                 // (m_computer_code = 'C9'). The filter lives on the table's DefaultView, so it
                 // replaces any filter set through the same table. The returned table itself still
                 // holds every row; only readers of DefaultView see the filtering.
                 dDataView.RowFilter = String.Format("({0} = '{1}') and ({2} = '{3}')", "m_user_app_id",
                    UserAppID, "m_computer_code", ComputerCode);
            }
            return m_DeviceList;
        }
    }
}
