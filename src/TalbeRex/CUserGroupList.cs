/*
 * A typed list of user groups that can look up a group by its code.
 */
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 用户分组 列表
    /// </summary>
    public class CUserGroupList : quaveTia.Common.CBaseListEx<CUserGroupDefine>
    {
        

        public CUserGroupList()
            : base()
        {
        }

        /// <summary>
        /// Walks the list in order and returns the first group whose UserGroupCode matches, so
        /// later duplicates are never reached; no match yields null.
        /// </summary>
        public CUserGroupDefine FindObject(long AGroupCode)
        {
            CUserGroupDefine vResult = null;
            foreach (CUserGroupDefine iItem in this)
            {
                if (iItem.UserGroupCode == AGroupCode)
                {
                    vResult = iItem;
                    break;
                }
            }
            return vResult;
        }

    }
}
