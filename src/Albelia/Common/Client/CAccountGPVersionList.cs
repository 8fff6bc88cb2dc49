using quaveTia.Common;


namespace Albelia.Common.Client 
{
    #region CAccountGPVersionList

    /// <summary>
    /// CAccountGPVersionList
    /// </summary>
    public class CAccountGPVersionList : CBaseListEx<CAccountGPVersionDefine> 
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public CAccountGPVersionList()
        {
        }  
    }
    #endregion // CAccountGPVersionList 

}
