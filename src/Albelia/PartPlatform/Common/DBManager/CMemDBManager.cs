/*
 * Forwards table reads and clears unchanged to the catalog data engine that the factory returns
 * when the object is built.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 单机数据管理者
    /// </summary>
    public class CMemDBManager : CBaseDBManager
    {
        #region 声明字段
        private CProductCatalogDataEngineV2 m_DataEngine;
        #endregion

        #region 构造函数
        public CMemDBManager()
        {

            m_DataEngine = CProductCatalogDataFactoryV2.GetInstance();
        }
        #endregion





        /// <summary>
        /// 得到数据
        /// </summary>
        public bool GetTable(string AFilter, string ATableName, out DataTable AdtbResult, ref IErrorMsg AErrorObj)
        {
            // Set first so the out parameter is assigned on every path; the engine call then
            // overwrites it.
            AdtbResult = null;

            return m_DataEngine.GetTable(AFilter, ATableName, out AdtbResult, ref AErrorObj);
        }

        public bool ClearData(string AFilter, string ATableName)
        {
            return m_DataEngine.ClearData(AFilter, ATableName);
        }
    }
}
