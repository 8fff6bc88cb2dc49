/*
 * Decides which replicated tables carry no brand column and builds the in-memory table that holds
 * per-brand version numbers. The two members are independent: the static check needs no instance,
 * while the table builder uses the inherited SetPrimaryKey.
 */
using System;

namespace Albelia.PartPlatform.Services
{
    using quaveTia.Common;
    using quaveTia.Common.Data;

    using Albelia.PartPlatform.Common;

    /// <summary>
    /// 品牌数据同步帮助类
    /// </summary>
    public class CBrandDataSyncHelper : CBaseDBManager
    {
        #region 判断表中是否存在BrandID字段
        /// <summary>
        /// 判断表中是否存在BrandID字段
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <returns>true：是，false：不是</returns>
        public static Boolean IsWithoutBrandID(String ATableName)
        {
            Boolean RetVal = false;
            // Returns true only when the name matches one of these nine tables. Four are given as
            // literals and five come from the table-definition constants; any other name,
            // including an empty one, yields false.
            if (CCommonOperation.SameText(ATableName, "T_Expert_Fact") ||
                CCommonOperation.SameText(ATableName, "T_StatSort") ||
                CCommonOperation.SameText(ATableName, "T_StatDetail") ||
                CCommonOperation.SameText(ATableName, "T_PropertyKeyWord") ||
                CCommonOperation.SameText(ATableName, BrandCopyFilterTableFieldDefine.TableName) ||
                CCommonOperation.SameText(ATableName, BrandPublishTableFieldDefine.TableName) ||
                CCommonOperation.SameText(ATableName, "T_Partition_PublishTable") ||
                CCommonOperation.SameText(ATableName, BrandPricePublishTableFieldDefine.TableName) ||
                CCommonOperation.SameText(ATableName, BrandDownloadFilterTableFieldDefine.TableName)
                )
            {
                RetVal = true;
            }
            return RetVal;
        }

        /// <summary>
        /// 创建品牌版本表
        /// </summary>
        /// <returns></returns>
        public ExDataTable CreateBrandVersionTable()
        {
            ExDataTable Table = new  ExDataTable();
            Table.Columns.Add("m_brand_id",typeof(String));
            Table.Columns.Add("m_inner_version",typeof(Int64));
            Table.Columns.Add("m_publish_version",typeof(Int64));
            Table.Columns.Add("m_price_inner_version",typeof(Int64));
            Table.Columns.Add("m_price_publish_version",typeof(Int64));
            // Keying on m_brand_id lets callers look rows up with Rows.Find, and the table rejects
            // a second row for the same brand.
            this.SetPrimaryKey(Table, new String[] { "m_brand_id" });
            return Table;
        }

        #endregion
    }
}
