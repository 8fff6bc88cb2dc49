/*
 * Sorts a business part's child elements by ItemTag and renumbers each child's PartPath from its
 * position in that order. IcpItemTag and IcpDetailitemTag order parts by one tag each, and
 * CCompare uses the ItemTag comparer.
 */
using System;
using System.Collections.Generic;

namespace Albelia.BizPlatform.Client
{
    public  class IcpItemTag : IComparer<IBizPart>
    {

        public int Compare(IBizPart A, IBizPart B)
        {
            return A.ItemTag.CompareTo(B.ItemTag);
        }
    }
    public class IcpDetailitemTag:IComparer<IBizPart>
    {

        public int Compare(IBizPart x, IBizPart y)
        {
            return x.DetailitemTag.CompareTo(y.DetailitemTag);
        }
    }
    public class CCompare
    {
        public void CCompareItemTag(CBizPart ABizPart)
        {
            List<IBizPart> TmpList = new List<IBizPart>();
            for (int i = 0; i < ABizPart.ElementCount; i++)
            {
                IBizPart vBizPart = ABizPart.Elements(i);
                TmpList.Add(vBizPart);
            }
            // List.Sort is not stable, so children with equal ItemTag values can end up in any
            // relative order and get either number.
            TmpList.Sort(new IcpItemTag());
            int j = 0;
            foreach (IBizPart vBizPart1 in TmpList)
            {
                // Numbering is 1-based: parent path "P" with three children gives "P-1", "P-2" and
                // "P-3" in sorted order.
                j++;
                vBizPart1.PartPath = string.Format("{0}-{1}",ABizPart.PartPath, j.ToString());
                
            }

        }
    }
}
