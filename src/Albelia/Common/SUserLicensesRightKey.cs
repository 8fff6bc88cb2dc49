namespace Albelia.Common
{
    /// <summary>
    /// 用户许可内容权限项定义
    /// </summary>
    public struct SUserLicensesRightKey
    {
        /// <summary>
        /// 菜单显示权限
        /// </summary>
        public const string DisplayMenu = "p_menu_display";  
        /// <summary>
        /// 查询
        /// </summary>
        public const string Query = "p_query";            
        /// <summary>
        /// 编辑
        /// </summary>
        public const string Edit = "p_edit";                     
    }
}
