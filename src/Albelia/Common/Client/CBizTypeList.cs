using quaveTia.Common;

namespace Albelia.Common.Client 
{
    #region CBizTypeList
    /// <summary>
    /// CBizTypeList
    /// </summary>
    public class CBizTypeList : CBaseListEx<CBizTypeDefine>
    {
        /// <summary>
        /// default constructor
        /// </summary>
		public CBizTypeList()
		{
		}
    }
    #endregion // CBizTypeList
}
