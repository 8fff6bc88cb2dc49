namespace Albelia.Common
{
    /// <summary>
    /// 名称：地区定义表
    /// 用途：定义地区定义表的表名、字段名
    /// </summary>
    public class TAreaDefine
    {
        /// <summary>表名 </summary>
        public readonly static string TableName = "T_Area";
        /// <summary>行标识字 </summary>
        public readonly static string RID = "m_rid";
        /// <summary>序列号 </summary>
        public readonly static string SN = "m_sn";
        /// <summary>国家编码 </summary>
        public readonly static string CountryID = "m_country_id";
        /// <summary>地区编码 </summary>
        public readonly static string AreaID = "m_area_id";
        /// <summary>地区键 </summary>
        public readonly static string AreaKey = "m_key";
        /// <summary>地区名称</summary>
        public readonly static string Name = "m_name";
        /// <summary>备注 </summary>
        public readonly static string Remark = "m_remark";
    }
}
