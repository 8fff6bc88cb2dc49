using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 属性编辑器类型
    /// </summary>
    [Serializable]
    public enum PropertyEditorType
    {
        /// <summary>
        /// Implicit values are 0, 1 and 2; reordering changes the meaning of serialized values.
        /// </summary>
        Text,       // 文本编辑器
        DropBox,    // 选择列表类型的编辑器
        PopDialog,  // 弹出对话框类型的编辑器
    }
    /// <summary>
    /// 规格化属性类型
    /// </summary>
    [Serializable]
    public enum ParamValueType
    {
        Number,  // 数值类型
        String,  // 文本类型
        Boolean, // 布尔类型
        Integer = Number,
        // 028: designer parameters
        Enum = 10,
        Location = 11,
        emString = String
    }
}
