/*
 * Declares the delegate types that the part services' work threads call when copying, downloading
 * or partitioning finishes, or when a step is cancelled.
 */
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// The callbacks of the part services' work threads (brand copy, brand download, partition).
    /// </summary>
    public delegate void BrandCopyCompletedCallBack(bool AIsOk, string AMsg, int AThreadID);

    /// <summary>
    /// Cancel delegates name only the thread, with no result.
    /// </summary>
    public delegate void CancelBrandCopyEvent(int AThreadID);

    public delegate void BrandDownLoadCompletedEvent(string ABrandID);

    /// <summary>
    /// Carries both the result bytes and the request bytes.
    /// </summary>
    public delegate void DownLoadCompletedEvent(byte[] AResultData, byte[] ARequestData);

    /// <summary>
    /// Passes the current page and the total page count.
    /// </summary>
    public delegate void PageDownLoadCompletedEvent(int ACurrPage, int ATotalPage);

    /// <summary>
    /// The table is passed by ref, so a handler can replace it and the caller sees the new table.
    /// </summary>
    public delegate void RequestDataCompletedEvent(ref ExDataTable AEnableTable);

    /// <summary>
    /// Same result and system data as SinkPartitionEvent, plus the thread ID.
    /// </summary>
    public delegate void PartitionCompletedCallBack(byte[] AResultData, byte[] ASysData, int AThreadID);

    public delegate void CancelPartitionEvent(int AThreadID);

    public delegate void SinkPartitionEvent(byte[] AResultData, byte[] ASysData);
}
