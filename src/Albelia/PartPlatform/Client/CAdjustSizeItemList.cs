/*
 * A typed list of CAdjustSizeItem, exposed to COM without a generated class interface, with index
 * access through IAdjustSizeItem and lookup by RID.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 智能辅助调整列表
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CAdjustSizeItemList : quaveTia.Common.CBaseListEx<CAdjustSizeItem>, IAdjustSizeItemList, quaveTia.Common.IEAI
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CAdjustSizeItemList()
            : base()
        {
        }

        /// <summary>
        /// 集合元素的数目
        /// </summary>
        public override int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// 按给定索引值得到集合内容
        /// </summary>
        public IAdjustSizeItem this[int AIndex]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing: on a 3-item list, indexes
                // 0 to 2 return items, while 3 or -1 return null.
                if (AIndex >= 0 && AIndex < this.Count)
                    return (IAdjustSizeItem)m_List[AIndex];

                return null;
            }
        }

        internal CAdjustSizeItem FindByID(long ARID)
        {
            CAdjustSizeItem item = null;
            // A linear scan that returns the first item with a matching RID, or null when none
            // matches.
            foreach (CAdjustSizeItem item2 in m_List)
            {
                if (item2.RID == ARID)
                {
                    item = item2;
                    break;
                }
            }
            return item;
        }
    }
}
