/*
 * Defines the open-document and partition-ready delegates, the latter internal to the assembly. It
 * also defines SOpenDocKey, a struct of string constants for the design bill, order and all keys.
 */
namespace Albelia.BizPlatform.Client
{
    public delegate void OpenDocThinkEvent(string AOpenKey);
    internal delegate void PartitionDataReadyEvent(ref quaveTia.Common.Data.ExDataSet ABizParts);
    public struct SOpenDocKey
    {
        /// <summary>
        /// 打开设计单
        /// </summary>
        public const string DesignBill = "DesignBill";
        /// <summary>
        /// 打开订单
        /// </summary>
        public const string Order = "Order";
        /// <summary>
        /// 全部
        /// </summary>
        public const string All = "All";
    }
}
