/*
 * List of role-right links. FindObject scans in order and returns the first item that matches both
 * the role code and the right object code, or null. An item matching only one of the two codes is
 * skipped.
 */
using quaveTia;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CRoleRightRelationList : CBaseListEx<CRoleRightRelationDefine>
    {
        public CRoleRightRelationList()
        { 
        
        }

        public CRoleRightRelationDefine FindObject(long ARoleCode, long ARightObjectCode)
        {
            CRoleRightRelationDefine lObj = null;
            foreach (CRoleRightRelationDefine lItem in this)
            {
                if (lItem.RoleCode == ARoleCode
                    && lItem.RightobjCode == ARightObjectCode)
                {
                    lObj = lItem;
                    break;
                }
            }

            return lObj;
        }
    }
}
