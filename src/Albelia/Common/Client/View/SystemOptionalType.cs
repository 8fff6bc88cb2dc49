namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 参数类别
    /// </summary>
    public class CSystemOptionalType
    {
        public CSystemOptionalType() { }

        /// <summary>
        /// Constants, since frmRuleDefine switches on them. Keep the values unique, since they
        /// serve as type keys.
        /// </summary>
        public const string Optional = "Optional";
        public const string GPVersion = "GPVersion";
        public const string GroupPolicy = "GroupPolicy";
    }

    /// <summary>
    /// 目录树右键菜单响应时间的Key
    /// </summary>
    public class CSystemOptionalContextMenuKey
    {
        public CSystemOptionalContextMenuKey() { }

        /// <summary>
        /// Keys that identify which context menu action was chosen. They must stay distinct from
        /// one another.
        /// </summary>
        public static string CreateGroupPolicyVersion = "CreateGroupPolicyVersion";
        public static string EditGroupPolicyVersion = "EditGroupPolicyVersion";
        public static string DeleteGroupPolicyVersion = "DeleteGroupPolicyVersion";

        public static string CreateGroupPolicy = "CreateGroupPolicy";
        public static string EditGroupPolicy = "EditGroupPolicy";
        public static string DeleteGroupPolicy = "DeleteGroupPolicy";
        
    }
}
