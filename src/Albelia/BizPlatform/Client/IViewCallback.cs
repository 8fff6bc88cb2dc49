/*
 * Declares two view callbacks: one ends a task and one sets a progress bar count.
 */
namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 视图回调接口
    /// </summary>
    public interface IViewCallback
    {
        void EndTask();
        void SetProcessBar(int ACount);
    }
}
