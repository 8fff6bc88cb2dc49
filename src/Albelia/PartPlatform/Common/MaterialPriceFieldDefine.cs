namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 材料类型对接的模型类型集
    /// </summary>
    public enum MetaGraphicType
    {
        /// <summary>
        /// Implicit values are Cube 0, Bok 1 and Extrude 2; keep this order.
        /// </summary>
        Cube, // 积木模型
        Bok,  // 书本模型
        Extrude, // 拉伸模型
    }

    /// <summary>
    /// 操作成功后回调通知
    /// </summary>
    public delegate void Notify();
}
