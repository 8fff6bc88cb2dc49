/*
 * Typed list of organ definitions with a lookup that scans in order and returns the first organ
 * whose OrganCode matches by CCommonOperation.SameText, or null when none matches or the list is
 * empty.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class COrganList : CBaseListEx<COrganDefine>
    {
        public COrganDefine FindObject(string AOrganCode)
        {
            COrganDefine retObject = null;

            if (this.Count > 0)
            {
                foreach (COrganDefine tmpObject in this)
                {
                    if (CCommonOperation.SameText(tmpObject.OrganCode, AOrganCode))
                    {
                        retObject = tmpObject;
                        break;
                    }
                }
            }
            return retObject;
        }
    }
}
