namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 资源下载完成
    /// </summary>
    /// <param name="AResInfo"></param>
    internal delegate void DownLoadCompleted(SResInfo AResInfo);
}
