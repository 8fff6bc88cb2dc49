/*
 * Typed list of CColorSort whose indexer hides the base indexer, returning the element as
 * IColorSort.
 */
using System;
using System.Runtime.InteropServices;


using quaveTia.Common;

using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CColorSortList : CBaseListEx<CColorSort>, IColorSortList
	{
		/// <summary>
		/// 列表元素
		/// </summary>
		public new IColorSort this[int AIndex]
		{
			get
			{
				// An index outside 0..Count-1 gives null instead of an exception.
				if (AIndex >= 0 && AIndex < this.Count)
				{
					return (IColorSort)base[AIndex];
				}
				else
				{
					return null;
				}
			}
		}

	}
}
