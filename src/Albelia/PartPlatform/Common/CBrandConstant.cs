namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// Fixed brand IDs.
    /// </summary>
    public static class CBrandConstant
    {
        /// <summary>
        /// The user's own brand, whose data lives in the user's database ("CustomerBrand", as
        /// 001 CPartTemplateManager and 028 CBasePartServer name it).
        /// </summary>
        public const string UserBrandID = "CustomerBrand";
    }
}
