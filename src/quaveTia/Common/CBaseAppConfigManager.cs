/*
 * Base class for configuration managers: it holds one shared default proxy and offers a
 * case-insensitive key lookup, and its InitManger throws unless a subclass overrides it.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// User Define Application Settings Manage Supporter
    /// </summary>
    public class CBaseAppConfigManager : BaseObject
    {

        #region Instance Members

        private CDefaultProxy m_DefaultProxy;
        public CDefaultProxy DefaultProxy
        {
            get { return m_DefaultProxy; }
            set { m_DefaultProxy = value; }
        }

        #endregion

        #region Operation Members

        /// <summary>
        /// Throws in the base class, so any Refresh-style call that reaches InitManger fails unless
        /// a subclass overrides it.
        /// </summary>
        protected virtual void InitManger()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Linear scan that stops at the first key equal to AKeyName ignoring case; an empty AKeys
        /// yields false, and a null entry met before a match throws on Equals.
        /// </summary>
        protected bool CheckKey(string[] AKeys, string AKeyName)
        {
            bool lbExists = false;
            foreach (string lk in AKeys)
            {
                if (lk.Equals(AKeyName, StringComparison.OrdinalIgnoreCase))
                {
                    lbExists = true;
                    break;
                }
            }
            return lbExists;
        }

        #endregion
    }
}
