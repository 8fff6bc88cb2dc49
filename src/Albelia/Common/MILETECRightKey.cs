namespace Albelia.Common
{
    /// <summary>
    /// 权限类别Key
    /// </summary>
    public class MILETECRightKey
    {
        /// <summary>
        /// Keys are static; an instance of this class holds nothing.
        /// </summary>
        public MILETECRightKey()
        {
        }
        /// <summary>
        /// 查看
        /// </summary>
        public static string Browse = "Browse";
        /// <summary>
        /// 编辑
        /// </summary>
        public static string Edit = "Edit";
    }
}
