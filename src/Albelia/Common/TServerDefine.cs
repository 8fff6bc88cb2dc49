namespace Albelia.Common
{
    /// <summary>
    /// 名称：零件服务器定义表
    /// 用途：定义零件服务器定义表的表名、字段名
    /// 说明：该表用于主机服务器数据库的定义，主要用于访问和更新零件数据。
    /// </summary>
    public class TServerDefine
    {
        /// <summary>表名</summary>
        public const string TableName = "T_Base_ServerDefine";
        /// <summary>行标识字</summary>
        public const string RID = "m_rid";
        /// <summary>系列号</summary>
        public const string SN = "m_sn";
        /// <summary>服务器编码</summary>
        public const string ServeID = "m_server_id";
        /// <summary>服务器键</summary>
        public const string ServerKey = "m_key";
        /// <summary>服务器类型</summary>
        public const string Type = "m_type";
        /// <summary>服务器种类</summary>
        public const string ServerKind = "m_server_kind";
        /// <summary>IP</summary>
        public const string IP = "m_ip";
        /// <summary>链接协议</summary>
        public const string Protocol = "m_protocol";
        /// <summary>端口号</summary>
        public const string Port = "m_port";
        /// <summary>地址</summary>
        public const string URL = "m_url";
        /// <summary>描述</summary>
        public const string Description = "m_description";
        /// <summary>是否登录服务器</summary>
        public const string IsLoginServer = "m_is_login_server";
        /// <summary>是否默认地区</summary>
        public const string IsDefault = "m_is_default";
        /// <summary>平台类型</summary>
        public const string PlatformType = "m_platform_type";
        /// <summary>备注</summary>
        public const string Remark = "m_remark";
    }
}
