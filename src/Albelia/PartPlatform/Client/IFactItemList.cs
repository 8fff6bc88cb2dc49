using Albelia.PartPlatform.Client.ExpertSystem;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 事实项列表
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFactItemList
    {
        /// <summary>
        /// 根据事实类型与实参增加一个事实类型对像并返回其索引
        /// 此方法专门为脚本提供增加操作
        /// </summary>
        /// <param name="AFactName"></param>
        /// <param name="AFactArg"></param>
        /// <returns></returns>
        int AddByValue(string AFactName, string AFactArg);

        /// <summary>
        /// 在事实列表中增加一个事实代理对像
        /// </summary>
        /// <param name="AFactItem"></param>
        /// <returns></returns>
        int Add(FactItem AFactItem);

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="AFactName"></param>
        /// <param name="AFactArg"></param>
        void RemvoeByValue(string AFactName, string AFactArg);

        /// <summary>
        /// Removes by position, from 0 to Count − 1. RemvoeByValue and Remvoe remove by name and
        /// argument, or by item.
        /// </summary>
        void RemvoeAt(int AItemIndex);

        void Remvoe(FactItem AFactItem);

        /// <summary>
        /// Count bounds the index for GetFactItem.
        /// </summary>
        int Count { get; }

        FactItem GetFactItem(int AFactItemIndex);

    }
}
