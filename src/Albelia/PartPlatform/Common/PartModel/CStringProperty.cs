/*
 * Keeps a part property's value as one string and converts it on demand to a number or a boolean
 * through Convert, current culture included. Each setter marks the property modified, except a
 * Value set that fails.
 */
using System;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 字符型属性
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CStringProperty : CPartProperty, IPartProperty
    {
        /// <summary>
        /// 内部数据值定义
        /// </summary>
        private string FValue = "";


        /// <summary>
        /// 缺省构造函数
        /// </summary>
        public CStringProperty() : base() { }
        /// <summary>
        /// 用属性名构造属性对象
        /// </summary>
        /// <param name="name">不含类名的属性名，如"Part.Width"，此参数值应为"Width"</param>
        public CStringProperty(string name) : base(name) { }
        /// <summary>
        /// 数据访问属性
        /// </summary>
        public override object Value
        {
            get
            {
                // Through Value, null and empty both read as an empty string, while StringValue
                // returns the raw field, which is null after StringValue is set to null.
                if (string.IsNullOrEmpty(this.FValue))
                {
                    return "";
                }
                else
                {
                    return FValue;
                }
            }
            set
            {
                try
                {
                    // Convert.ToString turns a null value into an empty string.
                    FValue = Convert.ToString(value);
                    IsModified = true;
                }
                catch (Exception)
                {
                    // If conversion throws, the value is cleared and IsModified stays as it was.
                    FValue = "";
                }
            }
        }

        /// <summary>
        /// 属性值的类型(常量ePPValueType.ptString)
        /// </summary>
        public override PartPropertyType ValueType
        {
            get
            {
                return PartPropertyType.ptString;
            }
        }
        #region 对应于属性的数据访问属性
        /// <summary>
        /// 字符数据访问属性
        /// </summary>
        public override string StringValue
        {
            get
            {
                return FValue;
            }
            set
            {
                FValue = value;
                IsModified = true;
            }
        }
        /// <summary>
        /// 数值数据访问属性
        /// </summary>
        public override double NumberValue
        {
            get
            {
                // The empty default throws FormatException, while a null field gives 0; parsing
                // uses the current culture.
                return Convert.ToDouble(FValue);
            }
            set
            {
                // Written with the current culture, so the value reads back through NumberValue
                // only under the same culture.
                FValue = value.ToString();
                IsModified = true;
            }
        }
        /// <summary>
        /// 逻辑数据访问属性
        /// </summary>
        public override bool BooleanValue
        {
            get
            {
                // Accepts "True" or "False" in any case; the empty default throws FormatException
                // and a null field gives false.
                return Convert.ToBoolean(FValue);
            }
            set
            {
                FValue = value.ToString();
                IsModified = true;
            }
        }
        #endregion
    }
}
