using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.BizPlatform.Common
{
    #region 委外单定义
    /// <summary>
    /// 委外单状态
    /// </summary>
    public enum EOrderStatus
    {
        ///<summary>
        ///未知
        ///</summary>
        UnKnow = 0,
        ///<summary>
        ///审核
        ///</summary>
        Audit = 1,
        ///<summary>
        ///提交
        ///</summary>
        Commit = 2,
        ///<summary>
        ///设计中
        ///</summary>
        Designer = 3,
        ///<summary>
        ///取消
        ///</summary>
        Cancel = 4,
        ///<summary>
        ///所有单据状态
        ///</summary>
        All = 99,
        osNone = UnKnow,
        // 026: a new bill (no status yet), in design, submitted and audited under their names
        New = UnKnow, Designing = Designer, ReadyCreateOrder = Designer, Saved = Commit, UnAudit = Commit, Audited = Audit
    }
    #endregion
    /// <summary>
    /// 通过零件信息定义接口查询零件定义实体对象
    /// </summary>
    /// <param name="APartDefineID"></param>
    /// <returns></returns>
    public delegate IPartDefine QueryPartDefineByIDEvent(string ABrandID, string APartDefineID);

    /// <summary>
    /// 订单审核限制性提示信息
    /// </summary>
    public struct SOrderAuditMessage
    {
        /// <summary>
        /// 订单已审核,不能再次修改
        /// </summary>
        public const string E_Audit = "该订单已通过审核";
        /// <summary>
        /// 订单已提交，处于未审核，可以修改订单的所有信息
        /// </summary>
        public const string E_Commit = "该订单已在未审核状态中";
        /// <summary>
        /// 订单正在设计中，只允许更新订单的备注信息
        /// </summary>
        public const string E_Design = "订单正在设计中";
    }


    /// <summary>
    /// These are the key names of the report's global width, height and edge settings. Const values
    /// are copied into calling assemblies at compile time, so changing one requires rebuilding
    /// those callers.
    /// </summary>
    public struct SReportGlobalSettingName
    {
        /// <summary>
        /// 宽
        /// </summary>
        public const string Width = "width";
        /// <summary>
        /// 高
        /// </summary>
        public const string Height = "height";

        /// <summary>
        /// 左
        /// </summary>
        public const string Left = "left";
        /// <summary>
        /// 右
        /// </summary>
        public const string Right = "right";
        /// <summary>
        /// 上
        /// </summary>
        public const string Top = "top";
        /// <summary>
        /// 下
        /// </summary>
        public const string Bottom = "bottom";

    }
}
