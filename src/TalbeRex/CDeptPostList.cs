/*
 * Typed list of department posts with a linear lookup by post code.
 */
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 部门职位列表类
    /// </summary>
    public class CDeptPostList:CBaseListEx<CDeptPostDefine>
    {
        /// <summary>
        /// 索引查询处理
        /// </summary>
        /// <param name="APostCode">职位代码</param>
        /// <returns></returns>
        public CDeptPostDefine FindObject(string APostCode)
        {
            // Returns the first entry whose PostCode matches under SameText, or null when the list
            // is empty or nothing matches. CDeptPostManager.FindDeptPost uses it after loading one
            // department's posts.
            CDeptPostDefine _objDef = null;
            if (Count > 0)
            {
                foreach (CDeptPostDefine _def in this)
                {
                    if (CCommonOperation.SameText(_def.PostCode, APostCode))
                    {
                        _objDef = _def;
                        break;
                    }
                }
            }
            return _objDef;
        }
    }
}
