/*
 * Typed list of user-role relations with a lookup by role code and account.
 */
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
    public class CUserRoleRelationList : CBaseListEx<CUserRoleRelationDefine>
    {
        #region construction
        public CUserRoleRelationList()
        {
        }
        #endregion

        public CUserRoleRelationDefine FindObject(long ARoleCode, string AccountCode)
        {
            CUserRoleRelationDefine result = null;
            foreach (CUserRoleRelationDefine vObject in this)
            {
                // Returns the first entry with the same role code and an account equal per
                // StringEquals, or null when none matches.
                if (vObject.RoleCode == ARoleCode && CCommonOperation.StringEquals(AccountCode, vObject.AccountCode))
                {
                    result = vObject;
                    break;
                }
            }
            return result;
        }

    }
}
