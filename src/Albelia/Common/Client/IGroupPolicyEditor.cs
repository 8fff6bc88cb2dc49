/*
 * Defines an editor that receives group-policy bytes and a save callback through Initialize and
 * shows its view inside a host Panel. Saved data comes back through SaveGroupPolicyBackcall as a
 * byte array.
 */
using System.Windows.Forms;

namespace Albelia.Common.Client
{
    public delegate void SaveGroupPolicyBackcall(byte[] AData);
    public interface IGroupPolicyEditor
    {
        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="APanel">显示界面容器</param>
        void ShowView(Panel APanel);

        /// <summary>
        /// 初始化接口
        /// </summary>
        /// <param name="AData">功能组策略数据</param>
        /// <param name="ASaveGroupPolicyBackcall">保存函数回调函数</param>
        void Initialize(byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall);

        void Initialize(CToolApplication Application, byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall);
    }
}
