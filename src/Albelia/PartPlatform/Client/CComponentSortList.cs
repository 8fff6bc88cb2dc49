/*
 * Typed list of component sorts. Its indexer casts each stored entry to IComponentSort and returns
 * null for an index outside 0..Count-1 instead of throwing.
 */
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// CComponentSortList 的摘要说明。
	/// </summary>
	public class CComponentSortList : CBaseListEx<CComponentSort>, IComponentSortList
	{
        public new IComponentSort this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return (IComponentSort)base[AIndex];
                }
                return null;
            }
        }

		public CComponentSortList()
		{
		}

    }
}
