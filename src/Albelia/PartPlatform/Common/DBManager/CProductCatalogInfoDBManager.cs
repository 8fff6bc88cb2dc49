/*
 * Reads a brand's product catalog data and serves it serialized, in one of three forms: the five
 * catalog tables together as one data set, the catalog list, or only the visible catalogs. Every
 * query goes through Query, which binds the brand as a parameter and keeps only rows whose
 * m_rec_state is null or not 1. The V2 methods run their query inside Answer, which brackets it
 * with the system data calls. The V1 methods call them with null system data and return the shared
 * m_ErrorObj serialized instead.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 产品目录信息服务 (IProductCatalogInfoServicesV2, IProductCatalogInfoServices): a brand's
    /// catalog as the clients preload it — its catalogs, their designers and search engines, the
    /// designers and their sectors (the data set CProductCatalogDataFactoryV2 keeps) — its catalog
    /// list, and the visible catalogs the Belrevia menus are built from. AESEByte answers this
    /// service's AES key, made when the service is.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CProductCatalogInfoDBManager : CBaseDBManager, IProductCatalogInfoServicesV2, IProductCatalogInfoServices, IService
    {
        /// <summary>
        /// These tables are loaded into the catalog data set, each under its own name.
        /// </summary>
        private static readonly string[] CatalogTables = { "T_ProductCatalog", "T_ProductCatalog_Designer", "T_ProductCatalog_SearchEngine", "T_ProductDesigner", "T_Designer_Sectors" };
        private readonly byte[] m_AESKey;

        public CProductCatalogInfoDBManager()
            : base()
        {
            // Aes.Create generates a random key, so each instance has its own key. The key is kept
            // in the field for AESEByte to return.
            using (Aes lAes = Aes.Create())
            {
                m_AESKey = lAes.Key;
            }
        }

        /// <summary>The brand's live rows of ATableName that also match AFilter, in AOrder.</summary>
        private ExDataTable Query(string ATableName, string ABrandID, string AFilter, string AOrder)
        {
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(1, out lParams);
            lParams[0].Value = ABrandID;
            ExDataTable lTable = null;
            // AFilter and AOrder are appended as raw SQL after the live-row test, so each must
            // begin with its own leading space and, for a filter, with "and". For example,
            // Catalogs passes " and (m_visible = 1)" and " order by m_index".
            DataSvc.GetDataTable(string.Format("select * from {0} where (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1)){1}{2}",
                ATableName, AFilter, AOrder), ref lTable, ref m_ErrorObj, lParams);
            if (lTable != null)
            {
                lTable.TableName = ATableName;
            }
            return lTable;
        }

        private byte[] CatalogDataSet(string ABrandID)
        {
            ExDataSet lResult = new ExDataSet();
            foreach (string lTableName in CatalogTables)
            {
                ExDataTable lTable = Query(lTableName, ABrandID, string.Empty, string.Empty);
                // A table whose query returns null is skipped, so the data set may hold fewer than
                // five tables.
                if (lTable != null)
                {
                    lResult.Tables.Add(lTable);
                }
            }
            return lResult.Vdata;
        }

        private byte[] Catalogs(string ABrandID, string AFilter)
        {
            ExDataTable lTable = Query("T_ProductCatalog", ABrandID, AFilter, " order by m_index");
            return lTable == null ? null : lTable.Vdata;
        }

        /// <summary>
        /// Runs one query between BeginTransactSystemData and EndTransactSystemData. ASysData is
        /// replaced in finally, even when the query throws.
        /// </summary>
        private byte[] Answer(Func<byte[]> AQuery, ref byte[] ASysData)
        {
            byte[] lResult = null;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // Any exception from the query is recorded in the error object, and the result
                // stays null.
                lResult = AQuery();
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(lErrorObj);
            }
            return lResult;
        }

        #region IProductCatalogInfoServicesV2
        public byte[] QueryProductCatalogDataSet(String ABrandID, ref byte[] ASysData)
        {
            return Answer(() => CatalogDataSet(ABrandID), ref ASysData);
        }

        public byte[] QueryProductCatalog(String ABrandID, ref byte[] ASysData)
        {
            return Answer(() => Catalogs(ABrandID, string.Empty), ref ASysData);
        }

        public byte[] QueryProductCatalogForBelrevia(String ABrandID, ref byte[] ASysData)
        {
            return Answer(() => Catalogs(ABrandID, " and (m_visible = 1)"), ref ASysData);
        }

        public byte[] AESEByte()
        {
            return m_AESKey;
        }
        #endregion

        #region IProductCatalogInfoServices
        public byte[] QueryProductCatalogV1(ref byte[] APassport, ref byte[] AEditorData, string ABrandID, out byte[] AErrorObj)
        {
            byte[] lSysData = null;
            // Null system data is passed in. What comes back in it is dropped, and the error state
            // is read from m_ErrorObj instead.
            byte[] lResult = QueryProductCatalog(ABrandID, ref lSysData);
            AErrorObj = CCommonOperation.SerializeErrorObj(m_ErrorObj);
            return lResult;
        }

        public byte[] GetProductCatalogDataSetV1(ref byte[] APassport, string ABrandID, ref byte[] AEditorData, out byte[] AErrorObj)
        {
            byte[] lSysData = null;
            byte[] lResult = QueryProductCatalogDataSet(ABrandID, ref lSysData);
            AErrorObj = CCommonOperation.SerializeErrorObj(m_ErrorObj);
            return lResult;
        }
        #endregion
    }
}
