/*
 * Typed list of group-role relations with a lookup by role code and user-group code.
 */
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
    public class CGroupRoleList : CBaseListEx<CGroupRoleRelationDefine>
    {
        #region construction
        public CGroupRoleList()
        {
        }
        #endregion

        public CGroupRoleRelationDefine FindObject(long ARoleCode, long AGroupCode)
        {
            CGroupRoleRelationDefine result = null;
            foreach (CGroupRoleRelationDefine vObject in this)
            {
                // Both codes must match; the first hit is returned, or null if none matches or the
                // list is empty.
                if (vObject.RoleCode == ARoleCode && vObject.UserGroupCode == AGroupCode)
                {
                    result = vObject;
                    break;
                }
            }
            return result;
        }

    }
}
