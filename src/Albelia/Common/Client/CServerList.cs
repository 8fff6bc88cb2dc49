/*
 * Keeps server definitions in a list and finds one by its server ID.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务器列表
    /// </summary>
    public class CServerList : CBaseListEx<CServerDefine>
    {
        #region Construction Method

        /// <summary>
        /// 服务器列表构造函数
        /// </summary>
        public CServerList() : base() { }

        #endregion

        #region Method
        /// <summary>
        /// Scans in order and returns the first item whose ServeID matches, or null; with duplicate
        /// IDs the earlier item wins.
        /// </summary>
        public CServerDefine Find( int AServerID )
        {
            CServerDefine result = null;
            foreach ( CServerDefine item in this )
            {
                if ( item.ServeID == AServerID )
                {
                    result = item;
                    break;
                }
            }
            return result;
        }
        #endregion
    }
}
