/*
 * Brand list with a lookup that walks the items in order. It returns the first item whose BrandID
 * matches ABrandID by CCommonOperation.SameText, or null when the list is empty or nothing
 * matches.
 */
using System;
using quaveTia;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CBrandDefineList : CBaseListEx<CBrandDefine>
    {
        public CBrandDefine FindObject(String ABrandID)
        {
            CBrandDefine lResult = null;
            if (Count > 0)
            {
                foreach (CBrandDefine lItem in this)
                {
                    if (CCommonOperation.SameText(lItem.BrandID, ABrandID))
                    {
                        lResult = lItem;
                        break;
                    }
                }
            }
            return lResult;
        }
    }
}
