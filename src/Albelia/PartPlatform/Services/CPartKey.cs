/*
 * Property keys that pricing reads from a part: three alias CPartPropKeyDefine constants so they
 * stay in step, and process_mode is a literal of its own.
 */
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 计价所读的部件属性名
    /// </summary>
    public static class CPartKey
    {
        public const string code = CPartPropKeyDefine.PropKeyCode;
        public const string color = CPartPropKeyDefine.PropKeyTextureImgFile;
        public const string price = CPartPropKeyDefine.PropKeyPrice;
        public const string process_mode = "process_mode";
    }
}
