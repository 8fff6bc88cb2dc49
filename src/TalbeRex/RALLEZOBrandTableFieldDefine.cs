/*
 * Gives the brand table's name and its ID, name and code column names as constants.
 */
namespace TalbeRex
{
    /// <summary>
    /// 品牌表结构
    /// </summary>
    public struct RALLEZOBrandTableFieldDefine
    {
        public const string TableName = "T_Manufacturer";
        public const string BrandID = "m_ID";
        public const string Name_CN = "m_Name";
        public const string Nname_EN = "m_Code";
    }
}
