/*
 * Names one table and three columns pairing rule tags with part-type data; unlike DataLayDefine's
 * columns, these lack the m_ prefix.
 */
namespace Albelia.PartPlatform.Common
{
    /// <summary>专家系统服务器端的规则对应的部件类型键值对
    /// </summary>
    public static class ServerExpertFieldDefine
    {
        public const string TableName = "T_RuleAndPartDefineInfo";
        public const string RuleTag = "RuleTag";
        public const string SpareFact = "SpareFact";
        public const string PartDefineInfo = "PartDefineInfo";
    }
}
