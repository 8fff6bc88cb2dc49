namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 绑定信息定义
    /// </summary>
    public static class Expert_BindItemInfo
    {
        /// <summary>
        /// 绑定项ID
        /// </summary>
        public const string BindItemID = "BindID";
        /// <summary>
        /// 绑定项类型
        /// </summary>
        public const string BindIDType = "BindIDType";
        /// <summary>
        /// 绑定项图片
        /// </summary>
        public const string PicPath = "PicC";
        /// <summary>
        /// 绑定项名称
        /// </summary>
        public const string BindItemName = "Name";
        /// <summary>
        /// 绑定项编码
        /// </summary>

        public const string Code = "Code";
    }
}
