namespace Albelia.Common
{
    /// <summary>
    /// 名称：自动编号在系统中的分配定义
    /// </summary>
    public class CAutoIDSetting
    {
        /// <summary>
        /// 账户系统的自动编号起始号
        /// </summary>
        public static long AccountSystem = 0;


        /// <summary>
        /// 用户管理系统的自动编号起始号
        /// </summary>
        public static long UserManagerSystem = 1000;

    }
}
