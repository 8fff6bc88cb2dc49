using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 客户端权限验证管理类
    /// </summary>
    public class CAppRightVerifyManager
    {
        CUserDefine m_UserDefine;
        CRoleList m_RoleList;

        public CAppRightVerifyManager()
        {
        }

        /// <summary>
        /// 检查用户权限
        /// </summary>
        /// <param name="ARightObjCode">权限管理对象代码</param>
        /// <param name="ARight_code">权限编码</param>
        /// <returns></returns>
        public bool CheckUserRight(string ARightObjCode, string ARight_code)
        {
            bool _result = false;
            return _result;
        }

        /// <summary>
        /// 检查是否有权限掩码
        /// </summary>
        /// <param name="ARightObjCode">权限管理对象代码</param>
        /// <returns></returns>
        public bool CheckUserRight(string ARightObjCode)
        {
            bool _result = false;

            return _result;
        }
    }
}
