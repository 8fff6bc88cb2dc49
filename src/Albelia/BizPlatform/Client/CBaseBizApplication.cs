/*
 * Application base class that adds a business-platform accessor to CBaseApplication and implements
 * IBizApplication.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 在Singleton的基础上进一步抽象
    /// </summary>
    public class CBaseBizApplication : CBaseApplication, IBizApplication
    {
        /// <summary>
        /// 该属性提供该业务平台客户端的业务操作
        /// </summary>
        protected CBizPlatform m_BizPlatform = null;

        public CBaseBizApplication() : base()
        {

        }
        /// <summary>
        /// Returns the protected m_BizPlatform. Nothing here assigns it, so it is null until a
        /// derived class sets the field. The property is virtual, so a subclass can supply the
        /// platform another way.
        /// </summary>
        public virtual IBizPlatform BizPlatform
        {
            get
            {
                return m_BizPlatform;
            }
        }

        #region IApplicationX 成员

        public IWebList WebList
        {
            get 
            { 
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion
    }
}
