using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 用户激活品牌表
	/// </summary>
    public static class TUserActivateBrandTable
	{
        ///<summary>表名</summary>
        public const string TableName = "T_UserActivateBrands";
		///<summary>行标识字</summary>
        public const string RID = "m_rid";
		///<summary>系列号</summary>
        public const string SN = "m_sn";
		///<summary>账号品牌编码</summary>
        public const string UserBrandID = "m_account_brand_id";
		///<summary>账号编码</summary>
        public const string AccountCode = "m_account_code";
		///<summary>显示顺序</summary>
        public const string Order = "m_order";
		///<summary>是否激活</summary>
        public const string IsActivate = "m_is_activate";
		///<summary>是否拥有者</summary>
        public const string IsOwner = "m_is_owner";
		///<summary>品牌编码</summary>
        public const string BrandID = "m_brand_id";
		///<summary>品牌名称</summary>
        public const string BrandName = "m_brand_name";
		///<summary>是否本地计算</summary>
        public const string IsLocalCalculate = "m_is_calculatebylocal";
		///<summary>是否显示细节</summary>
        public const string IsDisplayDetail = "m_display_detail";
		///<summary>是否允许调试</summary>
        public const string IsDebug = "m_is_debug";
		///<summary>显示品牌</summary>
        public const string IsDisplay = "m_is_display";
        ///<summary>品牌种类</summary>
        public const string BrandProductType = "m_brand_product_type";
        ///<summary>是否预加载</summary>
        public const string IsBeforehandLoad = "m_is_beforehandload";
	}

    /// <summary>
    /// 用户应用激活品牌表
    /// </summary>
    public static class TUserAppActivateBrandTable
    {
        ///<summary>表名</summary>
        public const string TableName = "T_UserActivateBrands";
        ///<summary>行标识字</summary>
        public const string RId = "m_rid";
        ///<summary>系列号</summary>
        public const string SN = "m_sn";
        ///<summary>是否激活</summary>
        public const string IsActivate = "m_is_activate";
        ///<summary>应用品牌编码</summary>
        public const string UserAppBrandID = "m_app_brand_id";
        ///<summary>账号编码</summary>
        public const string AccountCode = "m_account_code";
        ///<summary>用户应用编码</summary>
        public const string UserAppID = "m_user_app_id";
        ///<summary>是否拥有者</summary>
        public const string IsOwner = "m_is_owner";
        ///<summary>品牌编码</summary>
        public const string BrandID = "m_brand_id";
        ///<summary>品牌名称</summary>
        public const string BrandName = "m_brand_name";
        ///<summary>是否本地计算</summary>
        public const string IsLocalCalculate = "m_is_calculatebylocal";
        ///<summary>是否显示细节</summary>
        public const string DisplayDetail = "m_display_detail";
        ///<summary>是否允许调试</summary>
        public const string IsDebug = "m_is_debug";
    }
}
