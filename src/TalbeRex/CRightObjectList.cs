/*
 * List of right objects. FindObject walks the items in order and returns the first with an equal
 * RightObjectCode, or null when none matches, including on an empty list.
 */
using quaveTia;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CRightObjectList : CBaseListEx<CRightObjectDefine>
    {
        public CRightObjectList()
        { 
        
        }

        public CRightObjectDefine FindObject(long ARightObjectCode)
        {
            CRightObjectDefine lObj = null;
            foreach (CRightObjectDefine lItem in this)
            {
                if (lItem.RightObjectCode == ARightObjectCode)
                {
                    lObj = lItem;
                    break;
                }
            }

            return lObj;
        }
    }
}
