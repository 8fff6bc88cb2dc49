/*
 * A typed list of role-right entries with lookup by right code.
 */
using System;
using quaveTia.Common;

namespace TalbeRex
{
    public class CRoleRightList : CBaseListEx<CRoleRightDefine>
    {
        public CRoleRightList()
            : base()
        { 
        }

        /// <summary>
        /// A linear scan returns the first entry whose RightCode equals the argument, or null if
        /// none does, including on an empty list.
        /// </summary>
        public CRoleRightDefine FindObject(Int64 ARightCode)
        {
            CRoleRightDefine vResult = null;
            foreach (CRoleRightDefine iItem in this)
            {
                if (iItem.RightCode == ARightCode)
                {
                    vResult = iItem;
                    break;
                }
            }
            return vResult;
        }
    }
}
