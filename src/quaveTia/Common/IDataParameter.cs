using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 接口说明：
    /// 可序列化接口（数据参数序列化）
    /// </summary>
    public interface IDataSerialize
    {
        /// <summary>
        /// 获取参数内存序列化后的二进制流
        /// </summary>
        byte[] GetDataPacker();
    }

    /// <summary>
    /// 接口说明：
    /// 数据参数接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExDataParameter
    {
        /// <summary>
        /// 获取或设置数据类型名
        /// </summary>
        string DbTypeName { get; set; }

        /// <summary>
        /// 获取或设置参数名
        /// </summary>
        string ParameterName { get; set; }

        /// <summary>
        /// 获取或设置参数值
        /// </summary>
        object Value { get; set; }
    }
}
