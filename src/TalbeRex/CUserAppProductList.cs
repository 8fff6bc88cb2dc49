/*
 * Holds a list of user app products with a lookup by AppID. FindObject returns the first entry
 * whose AppID matches under CCommonOperation.StringEquals, or null when nothing matches or the
 * list is empty.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class CUserAppProductList : CBaseListEx<CUserAppProduct>
    {
        public CUserAppProduct FindObject(string AppID)
        {
            CUserAppProduct tmpResult = null;
            foreach (CUserAppProduct tmpObject in this)
            {
                if (CCommonOperation.StringEquals(tmpObject.AppID, AppID))
                {
                    tmpResult = tmpObject;
                    break;
                }
            }
            return tmpResult;
        }
    }
}
