using quaveTia.Framework.Client;
using quaveTia.Common;
using System.Windows.Forms;


namespace quaveTia.Framework
{
    namespace Client
    {
        /// <summary>
        /// 客户端数据管理器
        /// </summary>
        public interface IDataManager
        {
            /// <summary>
            /// 从服务器同步并打开一个数据表
            /// 并且在本地创建一个生命周期和AppRole一致的副本
            /// </summary>
            IClientDataTable Select(string ASQL, IDataParameterList AParams);
        }
    }
}
