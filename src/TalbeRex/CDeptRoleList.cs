/*
 * A typed list of department-role entries with lookup by role code.
 */
using System;
using quaveTia.Common;

namespace TalbeRex
{
    public class CDeptRoleList : CBaseListEx<CDeptRole>
    {
        public CDeptRole FindObject(Int64 ARoleCode)
        {
            CDeptRole vResult = null;
            // Returns the first entry whose RoleCode matches, in list order; null when the list is
            // empty or nothing matches.
            if (this.Count > 0)
            {                
                foreach (CDeptRole iObject in this)
                {
                    if (iObject.RoleCode == ARoleCode)
                    {
                        vResult = iObject;
                        break;
                    }
                }
            }
            return vResult;
        }
    }
}
