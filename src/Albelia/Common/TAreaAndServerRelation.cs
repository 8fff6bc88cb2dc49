namespace Albelia.Common
{
    /// <summary>
    /// 地区与服务器关系表
    /// </summary>
    public class TAreaAndServerRelation
    {
        /// <summary>表名</summary>
        public static string TableName = "T_Area_Server_Relation";
        /// <summary>行标识字</summary>
        public static string RID = "m_rid";
        /// <summary>系列号</summary>
        public static string SN = "m_sn";
        /// <summary>地区编码</summary>
        public static string AreaID = "m_area_id";
        /// <summary>服务器编码</summary>
        public static string ServeID = "m_server_id";
    }
}
