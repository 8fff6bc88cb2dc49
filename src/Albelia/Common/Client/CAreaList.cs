using quaveTia.Common;


namespace Albelia.Common.Client 
{
    #region CAreaList
    /// <summary>
    /// CAreaList
    /// </summary>
    public class CAreaList : CBaseListEx<CAreaDefine>
    {
        /// <summary>
        /// default constructor
        /// </summary>
		public CAreaList()
		{
		}
    }
    #endregion // CAreaList
}
