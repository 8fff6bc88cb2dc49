namespace Albelia.Common
{
    /// <summary>
    /// 文件名：TServerStructDefine.cs
    /// 描述：服务器结构表字段定义
    /// </summary>
    public class TServerStructDefine
    {
        #region 变量

        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_Base_PartServerDefine";
        /// <summary>
        /// 行标识字
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 地区编码
        /// </summary>
        public static string AreaID = "m_area_id";
        /// <summary>
        /// 主机服务器编码
        /// </summary>
        public static string ServeID = "m_server_id";
        /// <summary>
        /// 结构服务器KEY
        /// </summary>
        public static string PartServer = "m_part_server_id";

        #endregion
    }
}
