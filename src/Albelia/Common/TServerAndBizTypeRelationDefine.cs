namespace Albelia.Common
{
    /// <summary>
    /// 服务器业务关系
    /// </summary>
    public class TServerAndBizTypeRelationDefine
    {
        #region 变量

        /// <summary>表名</summary>
        public static string TableName = "T_ServerBizType_Relation";
        /// <summary>行标识字</summary>
        public static string RID = "m_rid";
        /// <summary>系列号</summary>
        public readonly static string SN = "m_sn";
        /// <summary>服务器ID</summary>
        public static string ServeID = "m_server_id";
        /// <summary>服务器业务ID</summary>
        public static string BizTypeID = "m_biztype_id";

        #endregion
    }
}
