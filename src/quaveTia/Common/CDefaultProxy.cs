/*
 * Produces the IWebProxy for outbound web requests from three settings: whether to take the system
 * default proxy, a proxy address, and whether local addresses bypass the proxy. Both flags default
 * to true, so a new instance returns the system default until UseSystemDefault is turned off.
 */
using System.Net;

namespace quaveTia.Common
{
    /// <summary>
    /// 代理服务器类
    /// </summary>
    public class CDefaultProxy
    {
        #region 构造方法

        /// <summary>
        /// 构造实例
        /// </summary>
        public CDefaultProxy()
        { }
        #endregion

        #region 属性
        /// <summary>
        /// 是否使用系统代理服务器
        /// </summary>
        public bool UseSystemDefault
        {
            set
            {
                m_UseSystemDefault = value;
            }
            get
            {
                return m_UseSystemDefault;
            }
        }

        /// <summary>
        /// 是否对局域网内请求进行本地处理
        /// </summary>
        public bool ByPassonLocal
        {
            set
            {
                m_byPassonLocal = value;
            }
            get
            {
                return m_byPassonLocal;
            }
        }

        /// <summary>
        /// 代理服务器地址
        /// </summary>
        public string ProxyAddess
        {
            set
            {
                m_ProxyAddess = value;
            }
            get
            {
                return m_ProxyAddess;
            }
        }
        #endregion

        #region 成员变量

        /// <summary>
        /// 是否使用系统默认代理服务器
        /// </summary>
        private bool m_UseSystemDefault = true;

        /// <summary>
        /// 是否对局域网内请求进行本地处理
        /// </summary>
        private bool m_byPassonLocal = true;

        /// <summary>
        /// 代理服务器地址
        /// </summary>
        private string m_ProxyAddess = string.Empty;
        #endregion

        #region 成员方法
        /// <summary>
        /// 获取默认代理服务
        /// </summary>
        /// <returns></returns>
        public IWebProxy GetDefaultProxy()
        {
            IWebProxy lRetValue = null;
            if (this.UseSystemDefault)
            {
                // ProxyAddess and ByPassonLocal are ignored on this branch.
                lRetValue = WebProxy.GetDefaultProxy();
            }
            else
            {
                // This branch runs only when UseSystemDefault is false. ProxyAddess goes to the
                // WebProxy constructor as the address string, and ByPassonLocal decides whether
                // local addresses skip the proxy.
                lRetValue = new WebProxy(this.m_ProxyAddess, this.m_byPassonLocal);
            }
            return lRetValue;
        }
        #endregion
    }
}
