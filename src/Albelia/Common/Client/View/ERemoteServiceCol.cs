namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 远程服务表格列；列0是行头，rscMax是列数
    /// </summary>
    public enum ERemoteServiceCol
    {
        rscSN = 1,
        rscID,
        rscServiceID,
        rscAppID,
        rscBizTypeID,
        rscBizTypeName,
        rscPlatformType,
        rscPlatformName,
        rscObjectType,
        rscObjectTypeName,
        rscServiceType,
        rscServiceTypeName,
        rscServiceName,
        rscUri,
        rscDescription,
        /// <summary>
        /// Keep this last. It is 16 here, one past rscDescription at 15, and new columns go before
        /// it.
        /// </summary>
        rscMax
    }
}
