namespace Albelia.Common
{
    /// <summary>
    /// 用户查询条件
    /// </summary>
    public struct SQueryInfo
    {
        /// <summary>
        /// 账号编码
        /// </summary>
        public string AccountCode;
        /// <summary>
        ///客户名称
        /// </summary>
        public string CustomerName;
        /// <summary>
        /// 等级编码
        /// </summary>
        public string GradeID;
        /// <summary>
        /// 是否识别账号
        /// </summary>
        public bool IsActivateAccount;
        /// <summary>
        /// 是否失效账号
        /// </summary>
        public bool IsDisableAccount;
        /// <summary>
        /// 是否门户用户
        /// </summary>
        public bool IsWebAssociator;
        /// <summary>
        /// 是否企业用户
        /// </summary>
        public bool IsEnterpriseUser;
        /// <summary>
        /// 是否所有
        /// </summary>
        public bool IsAll;
        /// <summary>
        /// 记录的条数
        /// </summary>
        public int PageSize;
        /// <summary>
        /// 起始的键值
        /// </summary>
        public long BeginKeyValue;
    }
}
