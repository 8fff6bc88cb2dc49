/*
 * A class-level attribute, usable several times on one class, that carries three read-only facts
 * about a product parameter: its definition code, its default value type and its description.
 * Values can only be supplied through the three-argument constructor; the parameterless one leaves
 * both strings empty and the type at ParamValueType.Location.
 */
using System;

namespace Albelia.PartPlatform.Client.Attribute
{
    /// <summary>
    /// 属性的实现类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple=true)]
    public class CDesignerParamMetaAttribute:System.Attribute
    {       
        /// <summary>
        /// 产品参数定义代码
        /// </summary>
        public string ParamDefineName
        {
            get
            {
                return m_ParamDefineName;
            }

        }
        /// <summary>
        /// 参数值默认类型
        /// </summary>
        public Albelia.PartPlatform.Common.ParamValueType ValueType
        {
            get
            {
                return m_ValueType;
            }
        }
       
        /// <summary>
        /// 词条
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
        }

        //私有变量
        private string m_ParamDefineName = string.Empty;
        /// <summary>
        /// Default that applies when the parameterless constructor is used; the full constructor
        /// always overwrites it.
        /// </summary>
        private Albelia.PartPlatform.Common.ParamValueType m_ValueType= Albelia.PartPlatform.Common.ParamValueType.Location;              
        private string m_Description = string.Empty;

        /// <summary>
        /// 默认的构造函数
        /// </summary>
        public CDesignerParamMetaAttribute()
        {}
        /// <summary>
        /// 完整的构造函数
        /// </summary>
        /// <param name="AParamDefineName"></param>
        /// <param name="AValueType"></param>
        /// <param name="ADescription"></param>
        public CDesignerParamMetaAttribute(string AParamDefineName, Albelia.PartPlatform.Common.ParamValueType AValueType, string ADescription)
        {
            // Arguments are stored as given with no checks, so a null argument replaces the
            // empty-string default.
            m_ParamDefineName = AParamDefineName;
            m_ValueType = AValueType;
            m_Description = ADescription;                    
        }
    }
}
