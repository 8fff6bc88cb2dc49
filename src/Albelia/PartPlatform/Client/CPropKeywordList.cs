/*
 * Typed list of CPropKeyword items exposed as IPropKeywordList; its indexer returns null instead
 * of throwing for an index outside 0..Count-1.
 */
using System;
using System.Runtime.InteropServices;

using quaveTia.Common;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface( ClassInterfaceType.None )]
	public class CPropKeywordList : CBaseListEx<CPropKeyword>, IPropKeywordList
	{

		#region PropKeywordList 成员

		public IPropKeyword this[ int AIndex ]
		{
			get
			{
				if ( AIndex >= 0 && AIndex < this.Count )
				{
					return base[ AIndex ];
				}
				return null;
			}
		}

		#endregion
	}
}
