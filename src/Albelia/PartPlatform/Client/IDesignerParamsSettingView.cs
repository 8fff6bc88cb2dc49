/*
 * Parameter settings view hosted in WinForms. ShowView and Execute take a default designer
 * definition, and ParamsResult returns the resulting one. Parent and TopLevel follow the Form
 * properties of the same names so the view can be embedded.
 */
using System.Windows.Forms;

namespace Albelia.PartPlatform.Client
{

    /// <summary>
    /// 参数配置视图
    /// </summary>
    public  interface IDesignerParamsSettingView
    {
        IDesignerDefine ParamsResult { get; }

        /// <summary>
        /// 部件库
        /// </summary>
        IPartPlatform PartPlatform { get; set; }

        /// <summary>
        /// 显示视图
        /// </summary>
        /// <param name="ADefaultDesignerDefine"></param>
        void ShowView(IDesignerDefine ADefaultDesignerDefine);

        bool Execute(IDesignerDefine ADefaultDesignerDefine);

        Control Parent { get; set; }

        bool TopLevel { get; set; }
    }
}
