/*
 * One material belonging to a material color. It has a code, ID, name, price, price level,
 * thickness and weight. ColorCode is read-only, and MaterialColor links back to the owning color.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterial
    {
        IMaterialColor MaterialColor { get; }

        #region 属性
        
        /// <summary>
        /// CodeEquals compares a given code against this value.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// 验证当前材质代码与传入的材质代码是否相等
        /// </summary>
        /// <param name="ACode">待验证的材质代码</param>
        /// <returns>True:相等，False:不相等</returns>
        bool CodeEquals(String ACode);

        /// <summary>
        /// 颜色代码
        /// </summary>
        string ColorCode { get;}

        /// <summary>
        /// ID
        /// </summary>
        string ID { get; set; }

        string Name { get; set; }
        double Price { get; set; }
        int PriceLevel { get; set; }

        /// <summary>
        /// 厚度
        /// </summary>
        double Thick { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        double Weight { get; set; }
        #endregion
    }
}
