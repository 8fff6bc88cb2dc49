/*
 * Typed list of department definitions that adds a lookup by department code.
 */
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
    public class CDepartmentList : CBaseListEx<CDepartmentDefine>
    {
        public CDepartmentDefine FindObject(string ADeptCode)
        {
            CDepartmentDefine result = null;
            if (this.Count > 0)
            {
                foreach (CDepartmentDefine vObject in this)
                {
                    // Linear scan that returns the first entry whose DepartmentCode matches per
                    // SameText, or null when none matches or the list is empty.
                    if (CCommonOperation.SameText(vObject.DepartmentCode, ADeptCode))
                    {
                        result = vObject;
                        break;
                    }
                }
            }
            return result;
        }

        #region construction
        public CDepartmentList()
        {
        }
        #endregion
    }
}
