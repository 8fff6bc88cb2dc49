/*
 * List of rights whose FindObject does a linear search and returns the first item with the given
 * RightCode, or null when none matches.
 */
using quaveTia.Common;

namespace TalbeRex
{
	/// <summary>
	/// 权限列表
	/// </summary>
	public class CRightList : CBaseListEx<CRightDefine>
	{
		public CRightList()
		{
		}

        /// <summary>
        /// 根据权限代码获取对象
        /// </summary>
        /// <param name="ARightCode">权限代码</param>
        /// <returns></returns>
        public CRightDefine FindObject(long ARightCode)
        {
            CRightDefine lResult = null;

			foreach(CRightDefine lItem in this)
			{
                if (lItem.RightCode == ARightCode)
                {
                    lResult = lItem;
                    break;
                }
			}

            return lResult;
        }
	}
}
