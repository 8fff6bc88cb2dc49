namespace Albelia.Common
{
    /// <summary>
    /// 名称：服务对象服务定义表字段
    /// 用途：定义表名、字段名
    /// </summary>
    public class TRemoteServiceDefine
    {
        #region 内部变量

        /// <summary>表名</summary>
        public static string TableName = "T_Base_RemoteService";
        /// <summary>行标识字</summary>
        public static string RID = "m_rid";
        /// <summary>系列号</summary>
        public static string SN = "m_sn";
        /// <summary>用户类别</summary>
        public static string UserType = "m_user_type";
        /// <summary>应用编码</summary>
        public static string AppID = "m_app_id";
        /// <summary>服务编码</summary>
        public static string ServiceID = "m_service_id";
        /// <summary>平台类型</summary>
        public static string PlatformType = "m_platform_type";
        /// <summary>业务编码</summary>
        public static string BiztypeID = "m_biztype_id";
        /// <summary>接口名称</summary>
        public static string ServiceName = "m_interface";
        /// <summary>对象类型</summary>
        public static string ObjectType = "m_object_type";
        /// <summary>服务类型</summary>
        public static string ServiceType = "m_service_type";
        /// <summary>URI</summary>
        public static string URI = "m_uri";
        /// <summary>摘要</summary>
        public static string Description = "m_summarize";

        #endregion
    }
}
