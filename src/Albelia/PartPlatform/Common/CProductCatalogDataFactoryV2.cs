/*
 * Keeps one process-wide catalog engine, created lazily under a static lock, and routes data loads
 * and brand lookups to it. SetData and GetInstance both create the engine on first use, so either
 * may be called first. SetData then hands each payload to InitDataEngine, whose first call loads
 * everything and whose later calls merge per brand.
 */
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌数据管理工厂类（不做派生）
    /// </summary>
    public sealed class CProductCatalogDataFactoryV2
    {
        private static readonly object m_obj = new object();

        /// <summary>
        /// 全局实例
        /// </summary>
        private static CProductCatalogDataEngineV2 s_instance = null;

        /// <summary>
        /// 品牌数据管理工厂类初始化
        /// </summary>
        static CProductCatalogDataFactoryV2()
        {
            s_instance = null;
        }

        public static void SetData(string ABrandID, byte[] AData)
        {
            lock (m_obj)
            {
                if (s_instance == null)
                    s_instance = new CProductCatalogDataEngineV2();

                // InitDataEngine runs inside this lock, so loads made through the factory apply
                // one at a time.
                s_instance.InitDataEngine(ABrandID, AData);
            }
        }

        /// <summary>
        /// 获取管理工厂类中的品牌数据管理对象。
        /// </summary>
        /// <returns>品牌数据管理对象。</returns>
        public static CProductCatalogDataEngineV2 GetInstance()
        {
            CProductCatalogDataEngineV2 result;
            lock (m_obj)
            {
                if (s_instance == null)
                    s_instance = new CProductCatalogDataEngineV2();

                result = s_instance;
            }

            return result;
        }

        public static List<string> GetBrandList()
        {
            return GetInstance().GetBrandList();
        }
    }
}
