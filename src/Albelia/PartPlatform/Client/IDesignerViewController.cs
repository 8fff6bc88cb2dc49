namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Kind of message a child view sends to ReceiveViewMsg. Ok is 0 and Cancel is 1, so inserting
    /// a member shifts the values of those after it.
    /// </summary>
    public enum eViewMsgType
    {
        Ok,
        Cancel
    }
    /// <summary>
    /// 设计器视图控制接口
    /// </summary>
    public interface IDesginerViewController
    {
        /// <summary>
        /// 注册子设计器视图
        /// </summary>
        /// <param name="AChildDesignerView"></param>
        void RegisterView(IDesignerView  AChildDesignerView);

        /// <summary>
        /// 接收子设计器视图消息
        /// </summary>
        /// <param name="AChildDesignerView"></param>
        /// <param name="AViewMsgType"></param>
        /// <param name="AMsg"></param>
        void ReceiveViewMsg(IDesignerView AChildDesignerView, eViewMsgType AViewMsgType, string AMsg);
        
    }
}
