/*
 * Typed list of users with linear lookups by account code and by user id.
 */
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 用户列表类
    /// </summary>
    public class CUserList : CBaseListEx<CUserDefine>
    {
        public CUserList():base()
        {
        }

        /// <summary>
        /// 用户账户代码查询
        /// </summary>
        /// <param name="AccountCode">用户账户代码</param>
        /// <returns></returns>
        public CUserDefine FindObject(string AccountCode)
        {
            CUserDefine _objDef = null;
            // Returns the first user whose AccountCode matches under
            // CCommonOperation.StringEquals. It returns null when none matches, including on an
            // empty list, where the loop never runs.
            foreach (CUserDefine _def in this)
            {
                if (CCommonOperation.StringEquals(_def.AccountCode, AccountCode))
                {
                    _objDef = _def;
                    break;
                }
            }
            return _objDef;
        }

        /// <summary>
        /// 用户标识查询
        /// </summary>
        /// <param name="AUserID">用户标识</param>
        /// <returns></returns>
        public CUserDefine FindObjectAt(string AUserID)
        {
            CUserDefine _objDef = null;
            // Same search on UserID, returning the first match or null.
            foreach (CUserDefine _def in this)
            {
                if (CCommonOperation.StringEquals(_def.UserID, AUserID))
                {
                    _objDef = _def;
                    break;
                }
            }
            return _objDef;
        }
    }
}
