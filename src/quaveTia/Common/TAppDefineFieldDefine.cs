namespace quaveTia.Common
{
    /// <summary>
    /// T_Base_AppDefine字段定义
    /// </summary>
    public static class TAppDefineFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Base_AppDefine";

        /// <summary>
        /// 序号 
        /// </summary>
        public const string SN = "m_sn"; 

        /// <summary>
        /// RID 
        /// </summary>
        public const string RId = "m_rid";

        /// <summary>
        /// 应用程序ID
        /// </summary>
        public const string App_id = "m_app_id";

        /// <summary>
        /// 应用程序中文名
        /// </summary>
        public const string Name_cn = "m_name_cn";

        /// <summary>
        /// 应用程序英文名
        /// </summary>
        public const string Name_en = "m_name_en";

        /// <summary>
        /// 应用程序是否有模块
        /// </summary>
        public const string Hasmodule = "m_hasmodule";

        /// <summary>
        /// 应用程序概述
        /// </summary>
        public const string Summarize = "m_summarize";

        /// <summary>
        /// 应用程序分组策略
        /// </summary>
        public const string GroupPolicy = "m_group_policy";

        /// <summary>
        /// 应用程序证书策略
        /// </summary>
        public const string CertificatePolicy = "m_certificate_policy";
    }
}
