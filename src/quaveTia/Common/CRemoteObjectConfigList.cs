
namespace quaveTia.Common
{
    /// <summary>
    /// 远程对象配置列表
    /// </summary>
    public class CRemoteObjectConfigList : CBaseConfigList<CRemoteObjectConfig>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRemoteObjectConfigList() { }
    }
}
