using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：权利表
    /// </summary>
    public struct TRightListTable
    {
        #region 变量

        /// <summary>
        /// 表名：T_Base_RightList
        /// </summary>
        public static string TableName = "T_Base_RightList";
        /// <summary>
        /// 行标识字: m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号: m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 是否启用: m_is_activate
        /// </summary>
        public static string IsActivate = "m_is_activate";
        /// <summary>
        /// 权利对象编码: m_rightobject_code
        /// </summary>
        public static string RightObjectCode = "m_rightobject_code";
        /// <summary>
        /// 权利编码:m_right_code
        /// </summary>
        public static string RightCode = "m_right_code";
        /// <summary>
        /// 权利键:m_key
        /// </summary>
        public static string Key = "m_key";
        /// <summary>
        /// 权利名称: m_name
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public static string Remark = "m_remark";
        #endregion
    }
}
