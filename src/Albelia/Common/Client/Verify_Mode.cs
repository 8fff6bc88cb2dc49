namespace Albelia.Common.Client
{
    /// <summary>
    /// 产品验证方式：用户数或设备
    /// </summary>
    public enum Verify_Mode
    {
        /// <summary>
        /// Numbering starts at 3, so default(Verify_Mode), which is 0, matches no member.
        /// </summary>
        Unknow = 3,
        Access = 4,
        Instrument = 5
    }
}
