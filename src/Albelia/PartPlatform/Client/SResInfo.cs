namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// One resource request of CResourceManager: the worker thread (RID), the resource asked for
    /// (ResID) and, once downloaded, its local file (ResPath).
    /// </summary>
    public struct SResInfo
    {
        public int RID;
        public string ResID;
        public string ResPath;
    }
}

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Runs on frmMessageReceive's thread when the download of the worker thread AThreadID ends.
    /// </summary>
    internal delegate void SinkResDownloadCompletedEvent(int AThreadID);
}
