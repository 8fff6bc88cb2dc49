/*
 * Typed list of organisation-brand relations with lookup by brand ID.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class COrganBrandList : CBaseListEx<COrganBrand>
    {
        public COrganBrand FindObject(string ABrandID)
        {
            COrganBrand loObject = null;
            if (this.Count > 0)
            {
                foreach (COrganBrand lo in this)
                {
                    // C# string equality, so the match is exact and case-sensitive; the first
                    // matching item wins, and null comes back for an empty list or no match.
                    if (lo.BrandID == ABrandID)
                    {
                        loObject = lo;
                        break;
                    }
                }
            }
            return loObject;
        }

        /// <summary>
        /// True exactly when FindObject finds a relation with this brand ID.
        /// </summary>
        public bool Contains(string ABrandID)
        {
            bool lbRet = false;
            COrganBrand loObject = FindObject(ABrandID);
            if (loObject != null)
            {
                lbRet = true;
            }
            return lbRet;
        }
    }
}
