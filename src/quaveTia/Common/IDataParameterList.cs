using System.Collections;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 接口说明：
    /// 数据参数列表接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDataParameterList: IDataSerialize
    {
         /// <summary>
         /// 获取内部元素个数
         /// </summary>
        int Count { get; }

        /// <summary>
        /// 获取内部元素
        /// </summary>
        /// <param name="AIndex">下标</param>
        IExDataParameter this[int AIndex] { get; }       
        
        /// <summary>
        /// 根据参数名获取参数对象
        /// </summary>
        /// <param name="AParameterName">参数名</param>
        /// <returns>返回参数对象</returns>
        IExDataParameter GetParameter(string AParameterName);
        
        /// <summary>
        /// 添加参数对象
        /// </summary>
        /// <param name="AParameter">参数对象</param>
        int Add(IExDataParameter AParameter);
        
        /// <summary>
        /// 移除数据参数
        /// </summary>
        /// <param name="AParameter">参数对象</param>
        void Remove(IExDataParameter AParameter);
        
        /// <summary>
        /// 移除指定下标的参数
        /// </summary>
        /// <param name="AIndex">下标</param>
        void RemoveAt(int AIndex);
        
        /// <summary>
        /// 清空
        /// </summary>
        void Clear();
        
        /// <summary>
        /// 查找参数
        /// </summary>
        /// <param name="AName">参数名</param>
        /// <returns>参数对象</returns>
        IExDataParameter Find(string AName);
        
        /// <summary>
        /// 获取枚举
        /// </summary>
        IEnumerator GetEnumerator();
    }
}
