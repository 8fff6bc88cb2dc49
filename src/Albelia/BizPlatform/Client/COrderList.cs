/*
 * Typed list of COrder items that re-exposes the base indexer as IPartDocument, so the list
 * satisfies IPartDocList.
 */
using quaveTia.Common ;

namespace Albelia.BizPlatform.Client
{
	/// <summary>
	/// 初始化报价订单基础信息列表
	/// </summary>
	public class COrderList : CBaseListEx<COrder>, IPartDocList
    {
        #region 属性
        /// <summary>
        /// 表格行数据支持索引器
        /// </summary>
        public new IPartDocument this[int AIndex]
        {
            get
            {
                return base[AIndex];
            }
        } 
        #endregion

        public COrderList()
        {
        }
	}
}
