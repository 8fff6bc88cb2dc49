/*
 * List of roles. FindObject scans in list order and returns the first item whose Code equals
 * ARoleCode, or null when none matches.
 */
using quaveTia;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CRoleList : CBaseListEx<CRoleDefine>
    {
        public CRoleList()
        {

        }

        public CRoleDefine FindObject(long ARoleCode)
        {
            CRoleDefine lRoleDefine = null;
            foreach (CRoleDefine lItem in this)
            {
                if (lItem.Code == ARoleCode)
                {
                    lRoleDefine = lItem;
                    break;
                }
            }

            return lRoleDefine;
        }
    }
}
