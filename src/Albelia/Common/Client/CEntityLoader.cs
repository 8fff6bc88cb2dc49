namespace Albelia.Common.Client
{
    /// <summary>
    /// 实体字段名：NameSpace 的每个常量即其字段名
    /// </summary>
    public static class CEntityLoader
    {
        /// <summary>
        /// Each value equals its constant name, so changing one breaks lookups by that field name.
        /// m_NewRID and m_ParentID are the same names the managers' UpdateID methods read from
        /// reply rows. Their casing differs from the lower-case fields and must stay as written.
        /// </summary>
        public static class NameSpace
        {
            public const string m_ID = "m_ID";
            public const string m_NewRID = "m_NewRID";
            public const string m_ParentID = "m_ParentID";
            public const string m_account_code = "m_account_code";
            public const string m_activate_brand = "m_activate_brand";
            public const string m_app_id = "m_app_id";
            public const string m_availability_mode = "m_availability_mode";
            public const string m_begin_date = "m_begin_date";
            public const string m_certificate = "m_certificate";
            public const string m_certificate_policy = "m_certificate_policy";
            public const string m_end_date = "m_end_date";
            public const string m_group_policy = "m_group_policy";
            public const string m_is_download = "m_is_download";
            public const string m_isactivate = "m_isactivate";
            public const string m_isbindmac = "m_isbindmac";
            public const string m_machine_code = "m_machine_code";
            public const string m_machine_id = "m_machine_id";
            public const string m_rid = "m_rid";
            public const string m_signature = "m_signature";
            public const string m_sn = "m_sn";
            public const string m_state = "m_state";
            public const string m_used_amount = "m_used_amount";
            public const string m_usedegree = "m_usedegree";
            public const string m_usefullife = "m_usefullife";
            public const string m_user_app_id = "m_user_app_id";
            public const string m_verifycode = "m_verifycode";
            public const string m_verifymode = "m_verifymode";
        }
    }
}
