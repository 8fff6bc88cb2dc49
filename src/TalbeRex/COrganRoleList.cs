/*
 * Typed list of organ-role relations with lookup by numeric RoleCode.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class COrganRoleList : CBaseListEx<COrganRole>
    {
        /// <summary>
        /// Returns the first relation in list order whose RoleCode equals ARoleCode, or null;
        /// Contains is true exactly when this finds one.
        /// </summary>
        public COrganRole FindObject(long ARoleCode)
        {
            COrganRole retObject = null;

            if (this.Count > 0)
            {
                foreach (COrganRole tmpObject in this)
                {
                    if (tmpObject.RoleCode == ARoleCode)
                    {
                        retObject = tmpObject;
                        break;
                    }
                }
            }
            return retObject;
        }

        public bool Contains(long ARoleCode)
        {
            bool retResult = false;
            COrganRole tmpRole = FindObject(ARoleCode);
            if (null != tmpRole)
            {
                retResult = true;
            }
            return retResult;
        }
    }
}
