using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 用户应用机器列表字段定义
    /// </summary>
    public static class UserAppMachFieldDefine
    {
        /// <summary>
        /// 表名:"T_User_MachineList"
        /// </summary>
        public const string TableName = "T_User_MachineList";
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public const string RId = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public const string SN = "m_sn";
        /// <summary>
        /// 用户应用编码:m_user_app_id
        /// </summary>
        public const string UserAppID = "m_user_app_id";
        /// <summary>
        /// 机器编号:m_machine_id
        /// </summary>
        public const string Machine_id = "m_machine_id";
        /// <summary>
        /// 验证码:m_verify_code
        /// </summary>
        public const string VerifyCode = "m_verify_code";
        /// <summary>
        /// 是否激活:m_isactivate
        /// </summary>
        public const string IsActivate = "m_isactivate";
        /// <summary>
        /// 状态 1-当前激活 2-激活过 3-等待激活:m_state
        /// </summary>
        public const string State = "m_state";
    }
}
