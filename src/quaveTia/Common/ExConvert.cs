/*
 * Static helpers that turn loosely typed values, which may be null or DBNull, into plain value
 * types, plus rounding with a selectable midpoint rule. Most converters go through the value's
 * ToString text and a TryParse, so input that cannot be parsed yields 0 or false instead of an
 * exception. ToBytes, ToByte and ToDateTime cast or convert directly instead, and can throw.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 说明：转换类型为不可空类型
    /// </summary>
    [Serializable]
    public static class ExConvert
    {
        #region 方法：Round 按指定的舍入方式将双精度浮点数四舍六入五考虑到偶数
        /// <summary>
        /// 按指定的舍入方式将双精度浮点数四舍六入五考虑到偶数
        /// </summary>
        /// <param name="AValue">输入值</param>
        /// <param name="ADigits">小数保留位数</param>
        /// <param name="ARoundingType">舍入方式</param>
        /// <returns></returns>
        public static Double Round(Double AValue, int ADigits, ERoundingType ARoundingType)
        {
            // Any rounding type other than MidpointRoundingToEven rounds halves away from zero. At
            // 0 digits, 2.5 and 3.5 give 2 and 4 with ToEven, but 3 and 4 away from zero.
            if (ARoundingType == ERoundingType.MidpointRoundingToEven)
            {
                return Math.Round(AValue, ADigits, MidpointRounding.ToEven);
            }
            else
            {
                return Math.Round(AValue, ADigits, MidpointRounding.AwayFromZero);
            }
        } 
        #endregion

        #region 方法：Round 按指定的舍入方式将十进制数四舍六入五考虑到偶数
        /// <summary>
        /// 按指定的舍入方式将十进制数四舍六入五考虑到偶数
        /// </summary>
        /// <param name="AValue">输入值</param>
        /// <param name="ADigits">保留小数位数</param>
        /// <param name="ARoundingType">舍入方式</param>
        /// <returns></returns>
        public static Decimal Round(Decimal AValue, int ADigits, ERoundingType ARoundingType)
        {
            // Decimal midpoints are exact, so 1.25m at 1 digit gives 1.2 with ToEven and 1.3 away
            // from zero.
            if (ARoundingType == ERoundingType.MidpointRoundingToEven)
            {
                return Math.Round(AValue, ADigits, MidpointRounding.ToEven);
            }
            else
            {
                return Math.Round(AValue, ADigits, MidpointRounding.AwayFromZero);
            }
        } 
        #endregion

        #region 方法：ToString(object AValue) 转换为不可空字符类型
        /// <summary>
        /// 转换为不可空字符类型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static string ToString(object AValue)
        {
            string AReValue = string.Empty;
            // DBNull is not tested, but its ToString is an empty string, so it also yields "".
            if (AValue != null)
            {
                AReValue = AValue.ToString();
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToDouble 转换为不可空双精度类型
        /// <summary>
        /// 转换为不可空双精度类型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Double ToDouble(object AValue)
        {
            Double AReValue = 0;
            if (AValue is string)
            {
                // A failed parse sets the out value to 0, so "abc" or "" returns 0. Parsing uses
                // the current culture, so how "1,5" is read depends on its separators.
                Double.TryParse((string)AValue, out AReValue);
            }
            else
            {
                // Null and DBNull give 0; any other value is parsed from its ToString text using the
                // current culture.
                if (AValue != null && !Convert.IsDBNull(AValue))
                {
                    string ANewValue = AValue.ToString();
                    Double.TryParse(ANewValue, out AReValue);
                }
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToDecimal 转换为不可空十进制类型
        /// <summary>
        /// 转换为不可空十进制类型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Decimal ToDecimal(object AValue)
        {
            Decimal AReValue = 0;
            if (AValue != null && !Convert.IsDBNull(AValue))
            {
                string ANewValue = AValue.ToString();
                Decimal.TryParse(ANewValue, out AReValue);
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToInt16 将该值转换为不可空的整数型
        /// <summary>
        /// 将该值转换为不可空的整数型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Int16 ToInt16(object AValue)
        {
            Int16 AReValue = 0;
            if (AValue != null && !Convert.IsDBNull(AValue))
            {
                // Integer parsing rejects fractions and out-of-range values, so 3.7 and 70000 both
                // give 0, while a double 3.0, whose text is "3", gives 3.
                Int16.TryParse(AValue.ToString(), out AReValue);
            }
            return AReValue;
        } 
        #endregion

        #region 方法：ToInt32 将该值转换为不可控的32位整数型
        /// <summary>
        /// 将该值转换为不可控的32位整数型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Int32 ToInt32(object AValue)
        {
            Int32 AReValue = 0;
            if (AValue != null && !Convert.IsDBNull(AValue))
            {
                Int32.TryParse(AValue.ToString(), out AReValue);
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToInt64 转换为不可控的64位的整数型
        /// <summary>
        /// 转换为不可控的64位的整数型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Int64 ToInt64(this object AValue)
        {
            // Declared as an extension on object, so it can also be called as value.ToInt64(); the
            // fallbacks match ToInt32.
            Int64 AReValue = 0;
            if (AValue != null && !Convert.IsDBNull(AValue))
            {
                Int64.TryParse(AValue.ToString(), out AReValue);
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToBoolean 转换为不可空布尔类型
        /// <summary>
        /// 转换为不可空布尔类型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static bool ToBoolean(object AValue)
        {
            bool AReValue = false;
            if (AValue != null && !Convert.IsDBNull(AValue))
            {
                // bool.TryParse takes "True" or "false" in any case, but not "1" or "yes", which
                // give false.
                bool.TryParse(AValue.ToString(), out AReValue);
            }

            return AReValue;
        } 
        #endregion

        #region 方法：ToBytes 转换为相应的二进制类型
        /// <summary>
        /// 转换为相应的二进制类型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Byte[] ToBytes(object AValue)
        {
            if (Convert.IsDBNull(AValue))
            {
                return null;
            }
            // DBNull gives null, and null passes this cast as null; any value that is not already
            // a byte array throws InvalidCastException.
            return (Byte[])AValue;
        } 
        #endregion

        #region 方法：ToByte 转换为不可空的字符型
        /// <summary>
        /// 转换为不可空的字符型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static Byte ToByte(object AValue)
        {
            if (AValue == null || Convert.IsDBNull(AValue))
            {
                return 0;
            }
            // This unboxing needs a boxed byte exactly: a boxed int such as 5 throws
            // InvalidCastException instead of converting.
            return (byte)AValue;
        }
        #endregion

        #region 方法：ToDateTime 转换为不可空标准日期时间型
        /// <summary>
        /// 转换为不可空标准日期时间型
        /// </summary>
        /// <param name="AValue"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(object AValue)
        {

            if (Convert.IsDBNull(AValue))
            {
                // DBNull yields the current local time, so two calls give different results. Null
                // is not caught here and reaches Convert.ToDateTime, which returns
                // DateTime.MinValue for it.
                return DateTime.Now;
            }

            // Strings are parsed with the current culture and throw FormatException when they
            // cannot be parsed.
            return Convert.ToDateTime(AValue);

        }
        #endregion
    }
}
