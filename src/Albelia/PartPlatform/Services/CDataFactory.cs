/*
 * Lazily creates one shared CPartitionDataServices and initializes its data view when it is first
 * requested; the lock ensures that concurrent first calls create only one instance.
 */
using System;


namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 数据访问工厂类
    /// </summary>
    public sealed class CDataFactory
    {
        private static readonly Object m_obj = new object();
        /// <summary>
        /// 全局唯一变量。
        /// </summary>
        private static CPartitionDataServices s_instance = null;

        /// <summary>
        /// CDataFactory的成员变量，返回该工厂的实例。
        /// </summary>
        public static CPartitionDataServices instance
        {
            get
            {
                lock (m_obj)
                {
                    // The whole check runs under the lock, so other callers wait until
                    // InitDataView has finished before they receive the instance.
                    if (s_instance == null)
                    {
                        s_instance = new CPartitionDataServices();
                        s_instance.InitDataView();
                    }
                    return s_instance;
                }
            }
        }
    }
}
