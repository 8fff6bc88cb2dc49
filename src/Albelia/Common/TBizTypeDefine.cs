namespace Albelia.Common
{
    /// <summary>
    /// 名称：业务类型定义表
    /// 用途：定义业务类型定义表的表名、字段名
    /// </summary>
    public class TBizTypeDefine
    {
        #region 内部变量

        /// <summary>表名</summary>
        public readonly static string TableName = "T_BizTypeDefine";
        /// <summary>行标识字</summary>
        public readonly static string RID = "m_rid";
        /// <summary>系列号</summary>
        public readonly static string SN = "m_sn";
        /// <summary>业务类型编码</summary>
        public readonly static string BizTypeID = "m_biztype_id";
        /// <summary>业务类型键</summary>
        public readonly static string Key = "m_key";
        /// <summary>业务类型名称</summary>
        public readonly static string Name = "m_name";
        /// <summary>备注</summary>
        public readonly static string Remark = "m_remark";

        #endregion
    }
}
