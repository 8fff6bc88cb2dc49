/*
 * Declares save-completion callbacks carrying a success flag and a thread value; one is internal
 * and one is public.
 */
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client.Services
{
    internal delegate void SaveCompletedBackCall(bool IsOk, int AThreadID);
    public delegate void SinkSaveCompletedBackCall(bool IsOk,int AThreadCount);
    
}
