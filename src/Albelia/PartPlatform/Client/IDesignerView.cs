using System.Windows.Forms;

namespace Albelia.PartPlatform.Client
{
   /// <summary>
    /// 品牌菜单接口
    /// </summary>
    public interface IDesignerView
    {
        /// <summary>
        /// 控制器
        /// </summary>
        IDesginerViewController ViewController { get; set; }

        /// <summary>
        /// 父控件
        /// </summary>
        Control Parent { get; set; }


        /// <summary>
        /// 是否是顶级
        /// </summary>
        bool TopLevel { get; set; }

        /// <summary>
        /// 菜单高度
        /// </summary>
        int Height { get; set; }

        /// <summary>
        /// 菜单宽度
        /// </summary>
        int Width { get; set; }


        /// <summary>
        /// 菜单布局方式
        /// </summary>
        DockStyle Dock { get; set; }


        /// <summary>
        /// 边框风格
        /// </summary>
        FormBorderStyle FormBorderStyle { get; set; }


        /// <summary>
        /// 控件是否可见
        /// </summary>
        bool Visible { get; set; }


        /// <summary>
        /// The members above match Form properties of the same names, so a Form can implement this
        /// interface directly. As with any Form, TopLevel must be false before Parent is set.
        /// </summary>
        void HideNoUseControls();

        /// <summary>
        /// 确定命令
        /// </summary>
        void CommandOk();

        /// <summary>
        /// 取消命令
        /// </summary>
        void CommandCancel();
    }
}
