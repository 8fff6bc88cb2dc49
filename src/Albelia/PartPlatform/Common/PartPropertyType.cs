using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 部件类型属性
    /// </summary>
    [Serializable]
    public enum PartPropertyType
    {
        /// <summary>
        /// 数值类型
        /// </summary>
        Number,
        /// <summary>
        /// 文本类型
        /// </summary>
        String,
        /// <summary>
        /// 布尔类型
        /// </summary>
        Boolean,
        Reference,
        NumberProperty = Number,
        pptNumber = Number,
        ptNumber = Number,
        NUMBER = Number,
        StringProperty = String,
        ptString = String,
        STRING = String,
        BooleanProperty = Boolean,
        pptBoolean = Boolean,
        ptBoolean = Boolean,
        Bool = Boolean,
        BOOLEAN = Boolean,
        ptReference = Reference,
        ReferenceProperty = Reference,
        REFERENCE = Reference,
        // 026: a property row without its type
        Unknow = 255
    }
}
