/*
 * Holds, as static fields, the names of three publish-filter tables, used for price, brand
 * configuration and partition publishing.
 */
namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Global Variable and Const
    /// </summary>
    public class CGlobalDefine
    {

        public CGlobalDefine()
        {
        }

        public static string PriceFilterTable = "T_Price_PublishTable";

        public static string ConfigFilterTable = "T_Brand_PublishTable";

        public static string PartitionFilterTable = "T_Partition_PublishTable";
       
    }

}
