/*
 * List of group-user relations whose FindObject does a linear search and returns the first item
 * matching both a group code and an account code, or null when none matches.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	/// <summary>
	/// 组内用户列表
	/// </summary>
	public class CGroupUserList : CBaseListEx<CGroupUserRelationDefine>
	{
		public CGroupUserList()
		{
		}

        /// <summary>
        /// 通过用户组编号和用户账号查找
        /// </summary>
        /// <param name="AGroupCode">组代码</param>
        /// <param name="AccountCode">账号编号</param>
        /// <returns></returns>
        public CGroupUserRelationDefine FindObject(long AGroupCode, string AccountCode)
        {
            CGroupUserRelationDefine lResult = null;

            foreach (CGroupUserRelationDefine lItem in this)
            {
                // The group code is compared numerically and the account code with
                // CCommonOperation.StringEquals. The loop stops at the first match.
                if (lItem.UserGroupCode == AGroupCode && CCommonOperation.StringEquals(AccountCode,lItem.AccountCode))
                {
                    lResult = lItem;
                    break;
                }
            }

            return lResult;
        }
	}
}
