/*
 * Holds a list of post definitions and finds one by post code. FindObject returns the first entry
 * whose PostCode matches APostCode under CCommonOperation.SameText, or null when the list is empty
 * or nothing matches.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class CPostDefineList : CBaseListEx<CPostDefine>
    {
        public CPostDefine FindObject(string APostCode)
        {
            CPostDefine tmpResult = null;
            if (this.Count > 0)
            {
                foreach (CPostDefine tmpObject in this)
                {
                    if (CCommonOperation.SameText(tmpObject.PostCode, APostCode))
                    {
                        tmpResult = tmpObject;
                        break;
                    }
                }
            }
            return tmpResult;
        }
    }
}
