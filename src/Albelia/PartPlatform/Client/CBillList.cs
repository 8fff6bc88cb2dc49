/*
 * Typed bill list for IBillList whose indexer returns the item as IBill, or null instead of
 * throwing when the index lies outside 0 to Count-1.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CBillList : CBaseListEx<CBill>, IBillList
    {
        #region IBillList 成员
        public new IBill this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < this.Count))
                {
                    return base[AIndex];
                }

                return null;
            }
        }

        #endregion
    }
}
