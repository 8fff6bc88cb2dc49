/*
 * Concrete configuration that gives storage to HttpServiceURL, IsHasLog, IsEnableCache,
 * WebServerURL and LocalDirectory, whose base setters throw, and exposes the inherited ticket
 * flag. Priority, WebResourceAddress, BrandType, UserBrnadType and UserBrandDBID still throw here.
 */
namespace quaveTia.Common
{
    public class CServerAppConfig : BaseConfig
    {
        #region

        public override string HttpServiceURL
        {
            get
            {
                return m_HttpServiceURL;
            }
            set
            {
                m_HttpServiceURL = value;
            }
        }


        public bool EnableTicket
        {
            get { return m_EnableTicket; }
            set { m_EnableTicket = value; }
        }

        public override bool IsHasLog
        {
            get { return m_IsHasLog; }
            set { m_IsHasLog = value; }
        }

        /// <summary>
        /// Replaces the base behaviour, where the getter always returned false and the setter
        /// threw.
        /// </summary>
        public override bool IsEnableCache
        {
            get { return m_IsEnableCache; }
            set { m_IsEnableCache = value; }
        }
        public override string WebServerURL
        {
            get
            {
                return m_WebServerURL;
            }
            set
            {
                m_WebServerURL = value;
            }
        }

        public override string LocalDirectory
        {
            get
            {
                return m_LocalDirectory;
            }
            set
            {
                m_LocalDirectory = value;
            }
        }

        #endregion
    }
}
