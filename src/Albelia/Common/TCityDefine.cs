namespace Albelia.Common
{
    /// <summary>
    /// 名称：城市定义表
    /// 用途：定义城市表的表名、字段名
    /// </summary>
    public class TCityDefine
    {
        /// <summary>表名 </summary>
        public readonly static string TableName = "T_City";
        /// <summary>行标识字 </summary>
        public readonly static string RID = "m_rid";
        /// <summary>系列号 </summary>
        public readonly static string SN = "m_sn";
        /// <summary>地区编码 </summary>
        public readonly static string AreaID = "m_area_id";
        /// <summary>城市编码 </summary>
        public readonly static string CityID = "m_city_id";
        /// <summary>城市名称</summary>
        public readonly static string Name = "m_name";
        /// <summary>区域编码</summary>
        public readonly static string ZoneCode = "m_zone_code";
        /// <summary>邮编 </summary>
        public readonly static string PostalCode = "m_postalcode";

        /// <summary>备注 </summary>
        public readonly static string Remark = "m_remark";
    }
}
