namespace quaveTia.Common.Net
{
    /// <summary>
    /// 说明：UDP网络包管理类，负责UDP网络通讯的序列化和反序列化
    /// </summary>
    public class CUDPNetPackManger
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CUDPNetPackManger()
        {

        }
    }
}
